// Stand-in for Unity's UI pieces the game's scripts call: UnityEngine.UI Image and Text, TextMeshPro's
// TextMeshProUGUI and TMP_InputField, and SceneManagement's SceneManager. They hold what a screen would show.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Component
    {
        public string text = "";
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text = "";
    }

    public class TMP_InputField : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Destroys the current scene's objects and builds the scene that the host listed under that index.</summary>
        public static void LoadScene(int sceneBuildIndex) => Host.LoadScene(sceneBuildIndex);
    }
}
