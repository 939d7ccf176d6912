/*
 * Entity Framework context that opens the configured connection string named
 * DomainEntitiesContainer.
 */
namespace DomainData {
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;

    public class DomainEntitiesContainer : DbContext {
        public DomainEntitiesContainer()
            : base("name=DomainEntitiesContainer") {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder) {
            // Refuses Code First model building, so the model cannot be inferred from classes.
            throw new UnintentionalCodeFirstException();
        }
    }
}
