/*
 * Keeps a list of T and a current selection in browser local storage: the list as JSON under
 * GetClassName() and the current item's Id under "current" plus that name. LoadStoredValues must
 * run before Add, Delete or Update, since the list is null until it loads or SetDefaultValues
 * supplies one. SetCurrent, Add, Delete and Update change memory first and then call Save without
 * awaiting it, so they return before the write completes.
 */
using Blazored.LocalStorage;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using quranRCL.Shared.Commun.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace quranRCL.Shared.Classes
{
    public abstract class LocalStorageAbstractClass<T> where T:IStorableObject
    {
        protected ILocalStorageService localStorage;
        public ILogger<LocalStorageAbstractClass<T>> Logger { get; private set; }
        /// <summary>
        /// Null until LoadStoredValues reads a stored list or a subclass's SetDefaultValues assigns
        /// one.
        /// </summary>
        protected List<T> list;
        protected T current;

        public LocalStorageAbstractClass(ILocalStorageService localStorage, ILogger<LocalStorageAbstractClass<T>> logger)
        {
            Logger = logger;
            this.localStorage = localStorage;
        }

        public T GetCurrent() => current;

        public void SetCurrent(T obj)
        {
            current = obj;
            Save();
        }

        public List<T> GetList() => list;

        public abstract void SetDefaultValues();

        public abstract String GetClassName();

        public async Task LoadStoredValues()
        {

            int currentObjId;
            String jsonString = await localStorage.GetItemAsync<String>(GetClassName());
            if (jsonString != null)
            {
                list = JsonConvert.DeserializeObject<List<T>>(jsonString);
            }

            // With no stored list, or stored JSON that is "null", defaults are applied and the
            // stored current selection is not read.
            if (list == null)
            {
                SetDefaultValues();
                return;
            }

            String currentString = await localStorage.GetItemAsync<String>("current" + GetClassName());
            if (currentString == null)
            {
                // With no stored selection the first item becomes current; an empty stored list
                // gives 0, no selection.
                currentObjId = list.Select(e => e.Id).FirstOrDefault();
            }
            else
            {
                // Throws FormatException if the stored value is not an integer.
                currentObjId = Int32.Parse(currentString);
            }

            // Id 0 means no selection; an Id not in the list leaves current null.
            if (currentObjId != 0 && list != null)
            {
                current = list.Where(e => e.Id == currentObjId).FirstOrDefault();
            }
        }

        public async Task Save()
        {
            if (list != null)
            {
                string jsonString = JsonConvert.SerializeObject(list);
                await localStorage.SetItemAsync(GetClassName(), jsonString);
            }
            // A null current writes nothing, so an earlier stored selection stays in storage.
            if (current != null)
            {
                await localStorage.SetItemAsync<int>("current" + GetClassName(), current.Id);
            }
            Logger.LogInformation("Save " + GetClassName() + " to local storage finished.");
        }

        public void Add(T obj)
        {
            list.Add(obj);
            Save();
        }

        abstract public void CopyDefaultToCustom();

        public void Delete(T obj)
        {
            // Matches by Id, not by reference; an unknown Id is ignored and nothing is saved.
            var objInDB = list.Where(e => e.Id == obj.Id).FirstOrDefault();
            if (objInDB == null)
                return;
            list.Remove(objInDB);
            Save();
        }

        public void Update(T obj)
        {
            var objInDB = list.Where(e => e.Id == obj.Id).FirstOrDefault();
            if (objInDB == null)
                return;
            // Replaces the stored item at the same position, so list order is kept.
            list[list.IndexOf(objInDB)] = obj;
            objInDB = obj;
            // objInDB now refers to obj, so the caller's object is the one stamped with the update
            // time.
            objInDB.DateUpdate = DateTime.Now;
            Save();
        }

    }
}
