// Stand-in for UnityEngine.UI, TMPro, UnityEngine.Tilemaps with the 2D Tilemap Extras base
// HexagonalRuleTile, UnityEngine.SceneManagement, and the two namespaces that scripts import.
using System;
using System.Collections.Generic;
using UnityEngine.Tilemaps;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1f;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Text : Graphic
    {
        public string text = "";
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
    }
}

namespace UnityEngine.Tilemaps
{
    public class TileBase : Object
    {
    }

    public class Tilemap : Behaviour
    {
        public Vector3 cellSize = new Vector3(1f, 1f, 0f);
        readonly Dictionary<(int, int, int), TileBase> tiles = new Dictionary<(int, int, int), TileBase>();

        public Vector3Int WorldToCell(Vector3 position)
        {
            Vector3 local = position - transform.position;
            return new Vector3Int((int)Math.Floor(local.x / cellSize.x), (int)Math.Floor(local.y / cellSize.y), 0);
        }

        public void SetTile(Vector3Int position, TileBase tile)
        {
            if (tile == null)
            {
                tiles.Remove((position.x, position.y, position.z));
            }
            else
            {
                tiles[(position.x, position.y, position.z)] = tile;
            }
        }

        public bool HasTile(Vector3Int position) => tiles.ContainsKey((position.x, position.y, position.z));
    }
}

namespace UnityEngine
{
    /// <summary>The 2D Tilemap Extras rule tile for hexagonal grids.</summary>
    public class HexagonalRuleTile : TileBase
    {
        public class Neighbor
        {
        }

        public virtual Type m_NeighborType => typeof(Neighbor);
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public string name { get; internal set; }
        public bool isLoaded => Engine.IsLoaded(name);
    }

    public class AsyncOperation
    {
    }

    /// <summary>Loads and unloads take effect at the start of the next frame.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Engine.Request(sceneName, mode == LoadSceneMode.Single, false);

        /// <summary>
        /// Behaves exactly like LoadScene. The returned operation has no progress or isDone, unlike
        /// Unity's.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
            return new AsyncOperation();
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            Engine.Request(scene.name, false, true);
            return new AsyncOperation();
        }

        /// <summary>
        /// Always returns a scene carrying the given name, even one that is not loaded. Unity
        /// returns an invalid scene in that case; here only isLoaded asks the engine.
        /// </summary>
        public static Scene GetSceneByName(string name) => new Scene { name = name };
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
    }
}

namespace UnityEngine.Experimental.Rendering
{
    public enum GraphicsFormat
    {
        None
    }
}
