/*
 * Holds only an integer CategoryID, with no relationships to keep in step.
 */
namespace Entities
{
    public class Categories
    {
        public virtual int CategoryID { get; set; }
    }
}
