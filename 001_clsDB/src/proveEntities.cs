/*
 * Entity Framework context over the three entity sets, configured by the named connection string.
 */
namespace clsDB
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;

    public partial class proveEntities : DbContext
    {
        public proveEntities()
            : base("name=proveEntities")
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // The model must come from mapping metadata in that connection string; without it,
            // building the model throws here.
            throw new UnintentionalCodeFirstException();
        }

        public virtual DbSet<Rate> Rates { get; set; }
        public virtual DbSet<Tab_Dettagli> Tab_Dettagli { get; set; }
        public virtual DbSet<Tab_testa> Tab_testa { get; set; }
    }
}
