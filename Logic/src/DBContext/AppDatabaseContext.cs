namespace Logic.DBContext
{
    using Core.Common;
    using Microsoft.EntityFrameworkCore;
    using Service.Models.Profile;

    public class AppDatabaseContext : DbContext
    {

        /// <summary>
        /// Both fields are static, so every context instance shares one file. DatabasePath must be
        /// set before the first context is created.
        /// </summary>
        public static string databaseName = "demo.db";
        public static string DatabasePath = "";
        //for store Login db
        public DbSet<Core.Common.Autorize> Logins { get; set; }
        public DbSet<StoreItem> StoreItems { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // The connection string is built from DatabasePath alone. databaseName is not used
            // here.
            optionsBuilder.UseSqlite("Filename=" + DatabasePath);
            // Entity values go into EF Core logs and exceptions only in debug mode.
            optionsBuilder.EnableSensitiveDataLogging(Core.Config.isDebugMode);
        }
    }
}
