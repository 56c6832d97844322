// Stand-in for UnityEngine's Material, Shader, Texture and Texture2D: a material's name kept, nothing drawn.
namespace UnityEngine
{
    public sealed class Shader : Object
    {
    }

    public class Material : Object
    {
        public Material(Shader shader)
        {
            name = shader == null ? "Default-Material" : shader.name;
        }
        public Material(Material source)
        {
            name = source.name;
        }

        public void SetColor(string propertyName, Color value) { }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }
}
