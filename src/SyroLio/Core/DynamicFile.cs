/*
 * Base for a file fetched from a URL and filled from a Unity WWW request; subclasses implement
 * Load and Unload, and the public fields hold naming and location. Every assignment to IsLoaded
 * raises Updated with this file, even when the value does not change.
 */
using UnityEngine;

namespace SyroLio.Core
{
    public abstract class DynamicFile
    {
        private UpdatedEventDelegate _updated;
        private bool _loaded;
        
        public string FileName;
        public string Path;
        public string FolderName;
        public string URL;
        

        public event UpdatedEventDelegate Updated
        {
            add
            {
                _updated += value;
            }
            remove
            {
                _updated -= value;
            }
        }

        public bool IsLoaded
        {
            get { return _loaded; }
            set
            {
                _loaded = value;
                if(_updated != null) _updated(this);
            }
        }

        public abstract void Load(WWW www);
        public abstract void Unload();

        public delegate void UpdatedEventDelegate(DynamicFile dynamicFile);
    }
}
