namespace Entities
{
    public class Categories
    {
        public Categories()
        {
        }

        public virtual int CategoryID { get; set; }
    }
}
