// Stand-in for UnityEngine's Renderer and MeshRenderer: shared materials, and own copies made on first use of material(s).
using System;

namespace UnityEngine
{
    public class Renderer : Component, ICloneState
    {
        Material[] mats = new Material[0];
        [NonSerialized] bool ownsMaterials;

        public Material[] sharedMaterials
        {
            get { return (Material[])mats.Clone(); }
            set { mats = value == null ? new Material[0] : (Material[])value.Clone(); ownsMaterials = false; }
        }
        /// <summary>The renderer's own material: the shared one is copied on first use (a blank one if there is none).</summary>
        public Material material
        {
            get
            {
                if (mats.Length == 0) { mats = new[] { new Material((Shader)null) }; ownsMaterials = true; }
                Own();
                return mats[0];
            }
        }
        public Material[] materials
        {
            get { Own(); return (Material[])mats.Clone(); }
            set { mats = value == null ? new Material[0] : (Material[])value.Clone(); ownsMaterials = true; }
        }

        void Own()
        {
            if (ownsMaterials) return;
            for (int i = 0; i < mats.Length; i++)
                if (mats[i] != null) mats[i] = new Material(mats[i]) { name = mats[i].name + " (Instance)" };
            ownsMaterials = true;
        }

        void ICloneState.CopyStateTo(Component clone, Func<object, object> remap) { ComponentState.Copy(this, clone, remap); }
    }

    public class MeshRenderer : Renderer { }
}
