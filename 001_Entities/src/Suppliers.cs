namespace Entities
{
    public class Suppliers
    {
        public Suppliers()
        {
        }

        public virtual int SupplierID { get; set; }
    }
}
