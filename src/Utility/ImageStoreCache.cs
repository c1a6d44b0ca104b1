/*
 * Caches images by unique name, loading each one from ImageStoreManager on first request.
 */
using System.Collections.Generic;
using System.Drawing;

namespace FO.Utility {
    public class ImageStoreCache {

        Dictionary<string, Image> _imgCache = new Dictionary<string, Image>();

        public Image GetImage( string uniqueName ) {
            if (string.IsNullOrEmpty(uniqueName)) {
                return null;
            }

            if( _imgCache.ContainsKey( uniqueName ) ) { return _imgCache[uniqueName]; }
                                            
            var img = ImageStoreManager.LoadImage( uniqueName );
            // Only successful loads are cached, so a name that returns null is retried on every
            // call.
            if( img != null ) { _imgCache[uniqueName] = img; }
            return img;
            
        }
    }
}
