/*
 * Saves StoreItem rows through an Entity Framework Core context and reads them back, either as
 * return values or through callbacks. Each public method opens its own context through
 * CrateContext, which applies migrations first, and disposes it when the method ends, so no
 * database state is kept between calls. The write methods add rows whose key is not stored yet,
 * mark the rest as updated, and then save. The read methods turn an empty table or a failed query
 * into null or an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Core.Events;
using Service.Models;
using Service.Models.Profile;
using Microsoft.EntityFrameworkCore;

namespace Logic.DBContext
{
    public class StoreItemDBContext
    {
        /// <summary>
        /// Created on the first call to Instance and shared after that; the class has no other
        /// fields, since each method builds its own context.
        /// </summary>
        private static StoreItemDBContext _Instance = null;

        public static StoreItemDBContext Instance()
        {
            if (_Instance == null)
            {
                _Instance = new StoreItemDBContext();
            }
            return _Instance;
        }

        #region  Utility

        /// <summary>
        /// Returns a migrated context that the caller owns and must dispose.
        /// </summary>
        protected AppDatabaseContext CrateContext()
        {
            AppDatabaseContext context = null;
            try
            {
                context = (AppDatabaseContext)Activator.CreateInstance(typeof(AppDatabaseContext));
                context.Database.Migrate();
                return context;
            }
            catch
            {
                // If creating or migrating throws, the database is deleted and migrated again from
                // scratch, so this path leaves an empty schema and drops every stored row; a
                // failure on the second attempt reaches the caller.
                context?.Dispose();
                context = (AppDatabaseContext)Activator.CreateInstance(typeof(AppDatabaseContext));
                context.Database.EnsureDeleted();
                context.Database.Migrate();
                return context;
            }
        }

        #endregion

        public async Task AddOrUpdateRecordsAsync(StoreItem record)
        {
            using var context = CrateContext();
            {
                // With no tracking, the rows read below are not attached, so calling Update on the
                // caller's record does not clash with a tracked entity that has the same key.
                context.ChangeTracker.QueryTrackingBehavior = QueryTrackingBehavior.NoTracking;

                // The record is inserted only when no row shares both its StoreItemId and RTYPE;
                // otherwise recordDB stays null and the loop below marks the record as modified.
                var recordDB = !context.StoreItems.Any(dbStore => dbStore.StoreItemId == record.StoreItemId && dbStore.RTYPE == record.RTYPE) ? record : null;

                foreach (var dbItem in context.StoreItems.Where(dbStore => record.StoreItemId == dbStore.StoreItemId && record.RTYPE == dbStore.RTYPE))
                {
                    var item = record.StoreItemId == dbItem.StoreItemId ? record : null;
                    if (item != null)
                    {
                        item.StoreItemId = dbItem.StoreItemId;
                        context.Update(item);
                    }
                }

                if (recordDB != null)
                {
                    await context.StoreItems.AddAsync(recordDB);
                }

                await context.SaveChangesAsync();
            }
        }

        public async Task AddOrUpdateRecordsAsync(StoreItem record, ModifyDelegate callback = null)
        {
            using var context = CrateContext();
            {
                context.ChangeTracker.QueryTrackingBehavior = QueryTrackingBehavior.NoTracking;

                // This overload matches on ID plus RTYPE rather than on StoreItemId.
                var recordDB = !context.StoreItems.Any(dbStore => dbStore.ID == record.ID && dbStore.RTYPE == record.RTYPE) ? record : null;

                foreach (var dbItem in context.StoreItems.Where(dbStore => record.ID == dbStore.ID && record.RTYPE == dbStore.RTYPE))
                {
                    if (record.ID == dbItem.ID)
                    {
                        // Copying the stored StoreItemId onto the record points the update at the
                        // existing row's key.
                        record.StoreItemId = dbItem.StoreItemId;
                        context.Update(record);
                    }
                }

                if (recordDB != null)
                {
                    context.StoreItems.Add(recordDB);
                }

                await context.SaveChangesAsync();

                // The callback gets false once the save is done; a failed save throws instead.
                if (callback != null)
                    callback(false);
            }
        }

        public async Task AddOrUpdateRecordsAsync(List<StoreItem> items, ModifyDelegate callback = null)
        {
            using var context = CrateContext();
            {
                context.ChangeTracker.QueryTrackingBehavior = QueryTrackingBehavior.NoTracking;
                // Loads the whole table once, so the matching below runs in memory.
                var DbValue = context.StoreItems.ToList();
                var toBeAdded = new List<StoreItem>();
                var toBeUpdatedDBItems = new List<StoreItem>();

                foreach (var itm in items)
                {
                    // An input item is queued for adding when no stored row has its StoreItemId
                    // and RTYPE; otherwise its stored row is queued once for update.
                    var existingDBItem = DbValue.FirstOrDefault(f => f.StoreItemId == itm.StoreItemId && f.RTYPE == itm.RTYPE);
                    if (existingDBItem == null && !toBeAdded.Contains(itm))
                    {
                        toBeAdded.Add(itm);
                    }
                    else if (existingDBItem != null && !toBeUpdatedDBItems.Contains(existingDBItem))
                    {
                        toBeUpdatedDBItems.Add(existingDBItem);
                    }
                }

                foreach (var item in toBeUpdatedDBItems)
                {
                    // For each queued row, the first input item with the same key is sent as the
                    // update; for example, two inputs with StoreItemId 5 and an RTYPE already in
                    // the table give one update carrying the first input's values.
                    var record = items.FirstOrDefault(f => f.StoreItemId == item.StoreItemId && f.RTYPE == item.RTYPE);
                    if (record != null)
                        context.Update(record);
                }

                if (toBeAdded != null && toBeAdded.Count > 0)
                {
                    context.StoreItems.AddRange(toBeAdded);
                    // This save writes the additions together with the updates marked above; the
                    // later SaveChangesAsync commits whatever is still pending, which covers the
                    // case with nothing to add.
                    context.SaveChanges();
                }

                await context.SaveChangesAsync();

                if (callback != null)
                    callback(false);
            }
        }

        public async Task<StoreItem> getRecordIDAsync(StoreType id)
        {
            using var context = CrateContext();

            // An empty table returns null without querying; otherwise the result is the first row
            // of the given RTYPE, or null when none matches or the query throws.
            if (!context.StoreItems.Any())
                return null;

            try
            {
                return await context.StoreItems.FirstOrDefaultAsync(b => b.RTYPE == id);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The callback's first argument flags an error: false with the rows of that RTYPE, false
        /// with an empty list for an empty table, and true with an empty list when the query
        /// throws.
        /// </summary>
        public async Task GetStoreDataAsync(StoreType id, ModifyObjDelegate callback)
        {
            using var context = CrateContext();
            if (!context.StoreItems.Any())
            {
                if (callback != null)
                    callback(false, new List<StoreItem>());
                return;
            }

            try
            {
                var storeItem = await context.StoreItems.Where(b => b.RTYPE == id).ToListAsync();

                if (callback == null)
                    return;

                callback(false, storeItem);
            }
            catch (Exception)
            {
                if (callback == null)
                    return;

                callback(true, new List<StoreItem>());
            }
        }

        public async Task<List<StoreItem>> getRecordsAsync()
        {
            using var context = CrateContext();

            try
            {
                // A failed query yields an empty list, the same result as an empty table.
                return await context.StoreItems.AsNoTracking().ToListAsync();
            }
            catch
            {
                return new List<StoreItem>();
            }
        }
    }
}
