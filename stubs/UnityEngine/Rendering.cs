// Stand-in for UnityEngine's materials, renderers, lights and terrains (plain, for running the scripts off-device):
// nothing is drawn; they keep their settings.
namespace UnityEngine
{
    public class Material : Object
    {
        public Texture mainTexture;

        public Material() { }
        public Material(Material source) { name = source.name; mainTexture = source.mainTexture; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        Material instance;

        // The first read gives this renderer its own copy of the shared material, as Unity does.
        public Material material
        {
            get
            {
                if (instance == null || sharedMaterial != instance)
                    sharedMaterial = instance = sharedMaterial == null ? new Material() : new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                return instance;
            }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Light : Behaviour { }

    public class Terrain : Behaviour { }
}
