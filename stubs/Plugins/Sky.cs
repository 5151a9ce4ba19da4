// Stand-in for the Marmoset Skyshop plugin (namespace mset): plain holders of the sky settings that
// CityController sets.
using UnityEngine;

namespace mset
{
    public class SkyManager : MonoBehaviour
    {
        public bool ShowSkybox;
    }

    public class Sky : MonoBehaviour
    {
        public Texture SkyboxCube;
        public Texture SpecularCube;
    }
}
