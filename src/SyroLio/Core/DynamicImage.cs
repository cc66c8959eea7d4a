/*
 * An image file stored as a Unity texture, named with a .png suffix under a Pictures/ folder;
 * Unload only drops the texture reference.
 */
using UnityEngine;

namespace SyroLio.Core
{
    public class DynamicImage : DynamicFile
    {
        public bool IsSupported;
        
        public DynamicImage(string fileName, string url)
        {
            FileName = fileName + ".png";
            FolderName = "Pictures/";
            URL = url;
        }

        public Texture2D Texture { get; private set; }
        
        public override void Load(WWW www)
        {
            Texture = www.texture;
            // With no texture the image is unsupported; otherwise it is unsupported only if the
            // first three bytes spell GIF, and with fewer than three bytes IsSupported keeps its
            // previous value.
            if (Texture == null)
            {
                IsSupported = false;
            }
            else
            {
                //check gif format
                if (www.bytes.Length >= 3)
                    IsSupported = !(www.bytes[0] == 'G' && www.bytes[1] == 'I' && www.bytes[2] == 'F');
            }


        }

        public override void Unload()
        {
            Texture = null;
        }
    }
}
