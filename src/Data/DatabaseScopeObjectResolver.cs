using System;
using System.Collections.Generic;
using FO.Data.DbStruct;

namespace FO.Data
{
    /// <summary>
    /// Keeps one object per database scope (DataStore.DatabaseScope), made by the given procedure
    /// on first use in that scope, as GlobalLists and CommonSettings do for their own objects.
    /// </summary>
    public class DatabaseScopeObjectResolver<T> where T : class
    {
        private readonly Func<T> _createProc;
        private readonly Dictionary<string, T> _scopeInstances = new Dictionary<string, T>();

        public DatabaseScopeObjectResolver(Func<T> createProc)
        {
            _createProc = createProc;
        }

        public T Instance
        {
            get
            {
                // A null or empty scope shares one instance.
                string scope = DataStore.DatabaseScope ?? string.Empty;
                T instance;
                if (!_scopeInstances.TryGetValue(scope, out instance))
                {
                    instance = _createProc();
                    _scopeInstances[scope] = instance;
                }
                return instance;
            }
        }
    }
}
