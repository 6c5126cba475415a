using Common.Sqlite.Service.Shared.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.IO;

namespace Common.Sqlite.Service.Shared
{
    /// <summary>
    /// The store where built-in templates are put together: templates and their layers only, in
    /// Template.db in the user's Personal folder.
    /// </summary>
    public class DBTemplateContextService : DbContext
    {
        public static string ConnStr = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Template.db");

        public static DBTemplateContextService Instance { get; } = new DBTemplateContextService();

        public DbSet<Sample> Sample { get; set; }

        public DbSet<SampleDetail> SampleDetail { get; set; }

        private static bool _tablesCreated;

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            var folder = Path.GetDirectoryName(ConnStr);
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);
            optionsBuilder.UseSqlite($"Data Source={ConnStr}");

            base.OnConfiguring(optionsBuilder);

            if (!_tablesCreated)
            {
                _tablesCreated = true;
                using (var context = new DBTemplateContextService())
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
