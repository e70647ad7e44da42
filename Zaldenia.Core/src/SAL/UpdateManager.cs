/*
 * Decides which synced tables need refreshing and drives the full sync run. A run first updates
 * the server's update table. Only if that reports a change does it start UpdateTable, through
 * reflection and concurrently, for every class marked with SyncableAttribute, then combine their
 * results. Per table, GetUpdateYesNo compares the server edit date from the update table with a
 * locally stored device record and saves the newer date. Started and finished events bracket each
 * run, and IsUpdating is true in between.
 */
using Zaldenia.Core.Attributes;
using Zaldenia.Core.BL.Contracts;
using Zaldenia.Core.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Zaldenia.Core.SAL
{
    public class UpdateFinishedEventArgs : EventArgs
    {
        public UpdateFinishedEventArgs(bool success, bool changed)
        {
            Success = success;
            // Stamped at construction; UpdateApiByAttributes builds its args right after raising
            // the started event, so this is close to the start of the run.
            StartDateTime = DateTime.Now;
            DataChanged = changed;
        }

        public bool Success { get; set; }
        public bool DataChanged { get; set; }
        public DateTime StartDateTime { get; set; }
    }


    public sealed class UpdateManager
    {
        public bool IsUpdating
        {
            get; private set;
        }

        internal UpdateManager()
        {
            // ApiTables starts as an empty dictionary, so this only matters if something set it to
            // null.
            if (Cms.Configuration.ApiTables == null)
            {
                Cms.Debug("[UpdateManager] - No ApiTables -> Use CmsConfigurationAttribute");
                Cms.Configuration.ApiTables = new Dictionary<string, string>();
            }
        }

        public event UpdateStartedEventHandler OnUpdateStarted;
        public event UpdateFinishedEventHandler OnUpdateFinished;

        /// <summary>
        /// Method to update the update table,....
        /// </summary>
        /// <returns></returns>
        internal async Task<bool> UpdateUpdateTable(bool Reset)
        {
            // The update table type is the single type implementing IUpdateEntity, and its
            // UpdateTable result says whether the server changed anything.
            var type = CmsUtils.GetUpdateTableType();

            // The first public UpdateTable with parameters is the (string id, bool reset)
            // overload, called here with an empty id.
            return await (Task<bool>)typeof(ApiParser).GetMethods()
                   .FirstOrDefault(i => i.Name == "UpdateTable" && i.GetParameters().Any())
                   .MakeGenericMethod(type)
                   .Invoke(Cms.ApiParser, new object[] { "", Reset });
        }


        internal void InvokeOnUpdateStarted()
        {
            OnUpdateStarted?.Invoke(this, EventArgs.Empty);
        }

        internal void InvokeOnUpdateFinished(UpdateFinishedEventArgs EventArgs)
        {
            OnUpdateFinished?.Invoke(this, EventArgs);
        }


        internal async Task UpdateApiAll(string code, DateTime lastupdate, bool reset = false)
        {
            // Nothing happens while Cms is not loaded.
            if (Cms.CoreAssembly != null)
            {
                await UpdateApiByAttributes(code, lastupdate, reset);
            }
        }

        public int AssemblyCount { get; set; }

        public TypeInfo[] DataTypes
        {
            get
            {
                // The list is rebuilt when the number of assemblies changes or when it was never
                // built; an inherited SyncableAttribute counts.
                if(Cms.Assemblies.Length != AssemblyCount || _dataTypes == null)
                {
                    _dataTypes = Cms
                    .Assemblies
                    .SelectMany(i => i.DefinedTypes)
                    .Where(x => x.IsClass && x.GetCustomAttributes(typeof(SyncableAttribute), true).Any())
                    .ToArray();
                    AssemblyCount = Cms.Assemblies.Length;
                }
                return _dataTypes;
            }
        }
        TypeInfo[] _dataTypes;

        private async Task UpdateApiByAttributes(string code, DateTime lastupdate, bool reset)
        {
            DateTime updateTimeStamp = DateTime.Now;
            Cms.Debug("[UpdateManager][Auto][Update] : Updating Data via API");
            IsUpdating = true;
            bool dataChanged = false;
            InvokeOnUpdateStarted();

            UpdateFinishedEventArgs ea = new UpdateFinishedEventArgs(false, false);
            try
            {
                // When the update table reports no change, no other table is checked, and the run
                // still ends with Success true and DataChanged false.
                if (await UpdateUpdateTable(reset))
                {
                    Cms.Debug($"[{nameof(UpdateManager)}][Auto] - Checking {DataTypes.Length} tables by attribute");

                    var updateTasks = new List<Task<bool>>();
                    // Picks the two-parameter UpdateTable overload so that id and reset can be
                    // passed.
                    var method = typeof(ApiParser).GetTypeInfo().GetAllMethods().FirstOrDefault(m => m.Name == "UpdateTable" && m.GetParameters().Count() == 2);
                    foreach (var item in DataTypes)
                    {
                        Cms.Debug("[UpdateManager][Auto] - Checking type " + item.Name + ".");
                        
                        var update = method.MakeGenericMethod(new[] { item.AsType() });
                        // Each call starts its task at once, so all tables fetch concurrently.
                        updateTasks.Add((Task<bool>)update.Invoke(Cms.ApiParser, new object[] { code, reset }));
                    }

                    // If any task throws, WhenAll rethrows and the catch below marks the run
                    // failed; otherwise the loop ORs the finished results.
                    await Task.WhenAll(updateTasks.ToArray());
                    foreach (var item in updateTasks)
                    {
                        var updated = await item;
                        dataChanged = dataChanged || updated;
                    }
                }


                ea.Success = true;
                ea.DataChanged = dataChanged;

                if (dataChanged)
                    Cms.Debug("[Auto]DATA CHANGED");
                else
                    Cms.Debug("[Auto]DATA DID NOT CHANGED");

                var elapsedMilliseconds = DateTime.Now.Subtract(updateTimeStamp).TotalMilliseconds;
                Cms.Debug($"[{nameof(UpdateManager)}][Auto]-[Update] Updating the database took: {elapsedMilliseconds} milliseconds.");

            }
            catch (Exception ex)
            {
                // Any failure, including one in the update table, gives Success and DataChanged
                // false.
                Cms.Debug("[UpdateManager][Auto]-[Update] : [ERROR] -> " + ex.Message);
                ea.DataChanged = false;
                ea.Success = false;
            }

            // The finished event is raised whether or not the run threw.
            InvokeOnUpdateFinished(ea);
            IsUpdating = false;
        }

        private string getDefaultLastUpdateDate()
        {
            return new DateTime(2000, 01, 01).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Calls ICache.GetItems&lt;type&gt; on the data cache by reflection and casts each row to
        /// T, so the type must implement T.
        /// </summary>
        private IEnumerable<T> GetItemsByType<T>(Type type)
        {
            return (typeof(Zaldenia.Core.DL.Contracts.ICache)
                .GetMethod("GetItems")
                .MakeGenericMethod(type)
                .Invoke(Modules.DataCache, new object[0]) as System.Collections.IEnumerable)
                .Cast<T>();
        }

        public IUpdateEntity GetUpdate(string table)
        {
            // Matches the table name case-insensitively by lowercasing both sides, and takes the
            // first match or null.
            return GetItemsByType<IUpdateEntity>(CmsUtils.GetUpdateTableType()).Where(i => i.Table.ToLower() == table.ToLower()).FirstOrDefault();
        }

        public async Task Update(string code, bool reset = false)
        {
            await UpdateApiAll(code, getLastUpdateDate(), reset);
        }

        /// <summary>
        /// Parses the default date string with the invariant culture; a failed parse would leave
        /// DateTime.MinValue.
        /// </summary>
        private DateTime getLastUpdateDate()
        {
            var lastupdate = "";
            if (String.IsNullOrEmpty(lastupdate))
                lastupdate = getDefaultLastUpdateDate();

            DateTime lastupdatedate = DateTime.MinValue;

            if (!String.IsNullOrEmpty(lastupdate))
            {
                DateTime.TryParse(lastupdate, CultureInfo.InvariantCulture, DateTimeStyles.None, out lastupdatedate);
            }

            return lastupdatedate;
        }

        private IUpdateDeviceEntity CreateNewUpdateDeviceEntity(string table)
        {
            var item = Activator.CreateInstance(CmsUtils.GetUpdateDeviceTableType()) as IUpdateDeviceEntity;

            item.Table = table;
            // MinValue makes any server edit date count as newer.
            item.EditDate = DateTime.MinValue;
            return item;
        }

        public IUpdateDeviceEntity GetUpdateDevice(string table)
        {
            return GetItemsByType<IUpdateDeviceEntity>(CmsUtils.GetUpdateDeviceTableType()).Where(i => i.Table.ToLower() == table.ToLower()).FirstOrDefault();
        }

        public bool GetUpdateYesNo<T>() where T : IEntity, new()
        {
            var tablename = typeof(T).Name.ToLower(); string redefined;

            if (Cms.Configuration.ApiTables.TryGetValue(tablename, out redefined))
            {
                tablename = redefined;
            }
            else
            {
                tablename = CmsUtils.GetRedefinedTableNameByAttribute<T>();
            }

            // Resolves the table name the way ApiParser does, then falls back to the lowercased
            // class name when a mapping is empty, e.g. ApiTables["product"] = "" gives "product".
            if (string.IsNullOrEmpty(tablename))
            {
                tablename = typeof(T).Name.ToLower();
            }

            var remote = GetUpdate(tablename);
            var local = GetUpdateDevice(tablename);

            if (local == null)
                local = CreateNewUpdateDeviceEntity(tablename);

            // With a local EditDate of MinValue and any remote date, the check below is false, so
            // the remote date is copied, saved and true returned; an equal or newer local date
            // returns false without saving.
            if (remote != null)
            {
                Cms.Debug(tablename + " [" + (local.EditDate < remote.EditDate).ToString() + "] " + local.EditDate + " <= " + remote.EditDate);

                if (local.EditDate >= remote.EditDate)
                {
                    return false;
                }

                local.EditDate = remote.EditDate;
            }
            else
            {
                // Without a server row, the local record is still saved and the table counts as
                // changed.
                Cms.Debug(tablename + " [UpdateTable = null] " + tablename);
            }

            local.Save();
            return true;
        }
    }
}
