using Common.Sqlite.Service.Shared.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Common.Sqlite.Service.Shared
{
    public class DBContextService : DbContext
    {
        /// <summary>
        /// The database file sits in the user's Personal folder, and OnConfiguring builds the
        /// SQLite connection string from this path.
        /// </summary>
        public static string ConnStr = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "LogoMaker.db");

        /// <summary>
        /// This is one shared context, and MigrateAsync always migrates this instance rather than
        /// the one it is called on.
        /// </summary>
        public static DBContextService Instance { get; } = new DBContextService();


        public DbSet<UserProduct> UserProduct { get; set; }

        public DbSet<Sample> Sample { get; set; }

        public DbSet<SampleDetail> SampleDetail { get; set; }

        public DbSet<CommonCopywriting> CommonCopywritings { get; set; }

        private static bool _tablesCreated;

        /// <summary>
        /// There are no migrations: the tables are made from the model when the file has none.
        /// </summary>
        public async Task MigrateAsync()
        {
            await Instance.Database.EnsureCreatedAsync();
        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // The folder is created first so SQLite can create the file on first open.
            if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Personal)))
                Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal));

            optionsBuilder.UseSqlite($"Data Source={ConnStr}");

            base.OnConfiguring(optionsBuilder);

            // The first context to be used makes the tables, so a save works on a new machine.
            if (!_tablesCreated)
            {
                _tablesCreated = true;
                using (var context = new DBContextService())
                    context.Database.EnsureCreated();
            }
        }

        /// <summary>
        /// A layer's Material is abstract; PictureMaterial is the kind that is stored.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<PictureMaterial>();
        }
    }
}
