/*
 * Deletes every cached store item from the local SQLite database through one lazily created shared
 * instance. Each call opens its own short-lived context from CrateContext, which migrates the
 * schema first and, if migration throws, rebuilds the database empty.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;

namespace Logic.DBContext
{
    public class BaseDBContext
    {
        private static BaseDBContext _Instance;

        public static BaseDBContext Instance()
        {
            if (_Instance == null)
            {
                _Instance = new BaseDBContext();
            }
            return _Instance;
        }

        protected AppDatabaseContext CrateContext()
        {
            AppDatabaseContext db = null;
            try
            {
                db = (AppDatabaseContext)Activator.CreateInstance(typeof(AppDatabaseContext));
                db.Database.Migrate();
                return db;
            }
            catch
            {

                // The context that failed to migrate is disposed and a fresh one is created.
                db?.Dispose();
                db = (AppDatabaseContext)Activator.CreateInstance(typeof(AppDatabaseContext));
                // EnsureDeleted drops the whole database, Logins rows included, before the second
                // Migrate builds the schema afresh; an exception here reaches the caller.
                db.Database.EnsureDeleted();
                db.Database.Migrate();
                return db;
            }

        }
        public async Task DelDataAsync()
        {
            using (var context = CrateContext())
            {
                context.ChangeTracker.AutoDetectChangesEnabled = false;
                context.ChangeTracker.QueryTrackingBehavior = QueryTrackingBehavior.NoTracking;
                if (context.StoreItems.Any())
                {
                    // Every StoreItem row is loaded and marked deleted; Logins rows stay.
                    context.StoreItems.RemoveRange(context.StoreItems.AsNoTracking());
                }
                await context.SaveChangesAsync();
            }
        }
    }
}
