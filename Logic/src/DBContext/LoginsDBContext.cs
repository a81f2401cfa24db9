/*
 * Keeps the local table of Autorize login records in the app's SQLite database, through one lazily
 * created shared instance. Each method opens its own context via CrateContext, which migrates the
 * schema first and, if that throws, deletes the database and recreates it empty. The two
 * AddOrUpdateRecords methods upsert by Rcd after copying fields from record.user; the async one
 * also lets a record read from the same row reset DateSync and the photo. The readers return null
 * or an empty list when their query fails inside its try block.
 */
using System;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using System.Threading.Tasks;
using System.Linq;
using Core.Common;

namespace Logic.DBContext
{
    public class LoginsDBContext
    {
        private static LoginsDBContext _Instance;

        public static LoginsDBContext Instance()
        {
            if (_Instance == null)
            {
                _Instance = new LoginsDBContext();
            }
            return _Instance;
        }

        /// <summary>
        /// Same recovery as BaseDBContext.CrateContext: a failed migration wipes the database, so
        /// stored contacts and logins all start empty.
        /// </summary>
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

                db?.Dispose();
                db = (AppDatabaseContext)Activator.CreateInstance(typeof(AppDatabaseContext));
                db.Database.EnsureDeleted();
                db.Database.Migrate();
                return db;
            }

        }
        /// <summary>
        /// Upsert by Rcd. When record.user is set, its fields take precedence over those copied
        /// onto the record. Errors are written to the console and passed on to the caller.
        /// </summary>
        public async Task AddOrUpdateRecordsAsync(Autorize record)
        {
            try
            {
                // The lookup below then matches on the user's Rcd, not the one the record carried.
                if (record.user != null)
                {
                    record.Rcd = record.user.Rcd;
                    record.GroupRcd = record.user.GroupRcd;
                    record.Login = record.user.Login;
                    record.Fio = record.user.Fio;
                    record.Job = record.user.Job;
                    record.SipPhones = record.user.SipPhones;
                    record.PrdRcd = record.user.PrdRcd;
                    record.Comment = record.user.Comment;
                    record.WorkerRcd = record.user.WorkerRcd;
                }

                using (var context = CrateContext())
                {
                    

                    // If no row matches, update stays as the incoming record, which Update then
                    // inserts: its key is cleared, since a record read from another database
                    // (another unit's) keeps that database's key.
                    Autorize update = record;
                    // On an empty table the lookup is skipped and the incoming record goes
                    // straight to the insert path.
                    if (context.Logins.Any())
                    {
                        // Tracking is still on here, so a matching row is tracked by this context.
                        // Example: record.Rcd 42 with a stored row of Rcd 42 and AutorizeId 7
                        // gives that row; with no such row, update is record itself and its
                        // AutorizeId is cleared below.
                        update
                            = context.Logins
                                .FirstOrDefault(f => f.Rcd == record.Rcd) ?? record;
                        // After the ?? fallback update is not null, so this block runs whenever
                        // the table has rows; for the fallback case the copies write record's
                        // fields onto itself.
                        if (update != null)
                        {
                            update.Rcd = record.Rcd;
                            update.GroupRcd = record.GroupRcd;
                            update.Login = record.Login;
                            update.Fio = record.Fio;
                            update.Job = record.Job;
                            update.SipPhones = record.SipPhones;
                            update.PrdRcd = record.PrdRcd;
                            update.Comment = record.Comment;
                            update.WorkerRcd = record.WorkerRcd;
                            // DateSync is kept unless the new record has a real value, where
                            // MinValue means unset. Likewise the photo is kept unless the new one
                            // is non-empty. A record read from this row (its own key) is written
                            // as it is, so a reset takes effect.
                            bool sameRow = record.AutorizeId == update.AutorizeId;
                            // Example: a record with AutorizeId 3 and DateSync MinValue matched to
                            // a row with AutorizeId 7 leaves the row's DateSync alone; with
                            // AutorizeId 7 the row gets MinValue. When update is record itself,
                            // sameRow is true and both assignments copy a value onto itself.
                            if (record.DateSync != DateTime.MinValue || sameRow)
                            {
                                update.DateSync = record.DateSync;
                            }

                            if (record.Photo != null && record.Photo.Length > 0 || sameRow)
                            {
                                update.Photo = record.Photo;
                            }
                        }
                    }
                    // Set after the lookup, so the row found above stays tracked; the setting only
                    // affects later queries in this context.
                    context.ChangeTracker.QueryTrackingBehavior = QueryTrackingBehavior.NoTracking;
                    // Reference comparison: true only when the table was empty or no row had this
                    // Rcd.
                    if (update == record)
                        update.AutorizeId = 0;
                    // For the tracked row found above, Update marks it Modified, so every column
                    // is written rather than only the changed ones.
                    context.Logins.Update(update);
                    await context.SaveChangesAsync();
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
        }
        /// <summary>
        /// Synchronous twin of AddOrUpdateRecordsAsync, with no try/catch: database exceptions
        /// reach the caller.
        /// </summary>
        public void AddOrUpdateRecords(Autorize record)
        {
            // Same field copy as the async method, so record.user again decides the Rcd used for
            // the lookup.
            if (record.user != null)
            {
                record.Rcd = record.user.Rcd;
                record.GroupRcd = record.user.GroupRcd;
                record.Login = record.user.Login;
                record.Fio = record.user.Fio;
                record.Job = record.user.Job;
                record.SipPhones = record.user.SipPhones;
                record.PrdRcd = record.user.PrdRcd;
                record.Comment = record.user.Comment;
                record.WorkerRcd = record.user.WorkerRcd;
            }

            using (var context = CrateContext())
            {
                // Set before the lookup, unlike the async method, so the row found is not tracked;
                // Update then attaches it and marks it Modified by its AutorizeId.
                context.ChangeTracker.QueryTrackingBehavior = QueryTrackingBehavior.NoTracking;

                // Unlike the async method, AutorizeId is never cleared here, so a record that
                // matches no row keeps whatever key it came with.
                Autorize update = record;
                if (context.Logins.Any())
                {
                    update
                        = context.Logins
                            .FirstOrDefault(f => f.Rcd == record.Rcd) ?? record;
                    if (update != null)
                    {
                        update.Rcd = record.Rcd;
                        update.GroupRcd = record.GroupRcd;
                        update.Login = record.Login;
                        update.Fio = record.Fio;
                        update.Job = record.Job;
                        update.SipPhones = record.SipPhones;
                        update.PrdRcd = record.PrdRcd;
                        update.Comment = record.Comment;
                        update.WorkerRcd = record.WorkerRcd;
                        // There is no sameRow exception here, so a MinValue DateSync or an empty
                        // photo never clears the stored value.
                        if (record.DateSync != DateTime.MinValue)
                        {
                            update.DateSync = record.DateSync;
                        }

                        if (record.Photo != null && record.Photo.Length > 0)
                        {
                            update.Photo = record.Photo;
                        }
                    }
                }
                context.Logins.Update(update);
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Returns the first row with this Rcd, or null when the table is empty, nothing matches or
        /// the query throws.
        /// </summary>
        public Autorize getRecordID(Int64 id)
        {
            using (var context = CrateContext())
            {
                // This Any check sits outside the try, so an exception from it reaches the caller
                // instead of becoming null.
                if (!context.Logins.Any())
                {
                    return null;
                }
                try
                {
                    return context.Logins
                            .FirstOrDefault(f => f.Rcd == id);
                }
                catch
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Untracked copy of every login row; a failing query yields an empty list, but exceptions
        /// from CrateContext itself are not caught.
        /// </summary>
        public async Task<List<Autorize>> getRecordsAsync()
        {
            using (var context = CrateContext())
            {
                try
                {
                    // Awaiting inside the using keeps the context alive until the list has been
                    // read.
                    return await context.Logins.AsNoTracking().ToListAsync();
                }
                catch
                {
                    return new List<Autorize>();
                }
            }
        }

        /// <summary>
        /// Synchronous twin of getRecordsAsync with the same empty-list fallback.
        /// </summary>
        public List<Autorize> getRecords()
        {
            using (var context = CrateContext())
            {
                try
                {
                    return context.Logins.AsNoTracking().ToList();
                }
                catch
                {
                    return new List<Autorize>();
                }
            }
        }

    }

}
