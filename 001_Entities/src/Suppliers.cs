/*
 * Holds only an integer SupplierID, with no relationships to keep in step.
 */
namespace Entities
{
    public class Suppliers
    {
        public virtual int SupplierID { get; set; }
    }
}
