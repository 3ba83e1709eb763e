// Stand-in of the Unity engine: assets as plain named data with blank placeholders (Material,
// Texture, Texture2D, Sprite, AudioClip, Mesh), the components that hold them (Renderer,
// MeshFilter, AudioSource, UI.Image). Nothing is drawn; AudioSource writes what it would play.
using System;
using System.Globalization;

namespace UnityEngine
{
    public class Material : Object
    {
        public Texture mainTexture;

        // For the host's placeholders (the engine makes materials from shaders).
        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
        }
    }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // True for PNG or JPEG data, whose header gives the new size; nothing is decoded.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 4)
            {
                return false;
            }
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G'
                && data[12] == 'I' && data[13] == 'H' && data[14] == 'D' && data[15] == 'R')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return true;
            }
            if (data[0] != 0xFF || data[1] != 0xD8)
            {
                return false;
            }
            // JPEG: walk the marker segments up to a baseline or progressive frame header.
            int i = 2;
            while (i + 8 < data.Length && data[i] == 0xFF)
            {
                int marker = data[i + 1];
                if (marker == 0xFF)
                {
                    i++;
                }
                else if (marker == 0x01 || (marker >= 0xD0 && marker <= 0xD8))
                {
                    i += 2;
                }
                else if (marker == 0xC0 || marker == 0xC2)
                {
                    height = (data[i + 5] << 8) | data[i + 6];
                    width = (data[i + 7] << 8) | data[i + 8];
                    return true;
                }
                else if (marker == 0xD9 || marker == 0xDA)
                {
                    return false;
                }
                else
                {
                    i += 2 + ((data[i + 2] << 8) | data[i + 3]);
                }
            }
            return false;
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Mesh : Object
    {
        public Bounds bounds;   // the box a MeshCollider of this mesh takes
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;   // the assigned mesh itself, not a copy
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] shared = new Material[0];
        Material instance;   // this renderer's own copy, made by the first read of material

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set
            {
                if (shared.Length == 0)
                {
                    shared = new Material[1];
                }
                shared[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])shared.Clone(); }
            set { shared = (Material[])value.Clone(); }
        }

        // Reading it gives the renderer its own copy of the shared material, as the engine does.
        public Material material
        {
            get
            {
                if (sharedMaterial != null && sharedMaterial != instance)
                {
                    instance = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                    shared[0] = instance;
                }
                return sharedMaterial;
            }
            set { sharedMaterial = value; }
        }

        // The scripts only assign it.
        public Material[] materials
        {
            set { sharedMaterials = value; }
        }
    }

    public class AudioSource : Component
    {
        public float volume = 1f;

        public void Play()
        {
            Write(null);
        }

        public void PlayOneShot(AudioClip clip)
        {
            Write(clip);
        }

        // e.g. "Audio: White_Pieces plays move at volume 1"
        void Write(AudioClip clip)
        {
            string what = clip == null ? "" : clip.name + " ";
            Console.WriteLine("Audio: " + gameObject.name + " plays " + what + "at volume "
                + volume.ToString("0.###", CultureInfo.InvariantCulture));
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }
}
