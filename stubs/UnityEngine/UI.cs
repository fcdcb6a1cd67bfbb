// Stand-in for Unity's UI (UnityEngine.UI, not Unity): texts and images keep what the scripts set,
// and a fade sets its alpha at once, as nothing is drawn.
namespace UnityEngine.UI
{
  public class CanvasRenderer
  {
    public float alpha = 1;

    public void SetAlpha(float value) => alpha = value;
  }

  public class Graphic : MonoBehaviour
  {
    public Color color = Color.white;

    public CanvasRenderer canvasRenderer { get; } = new CanvasRenderer();

    public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.SetAlpha(alpha);
  }

  public class Text : Graphic
  {
    public string text = "";
  }

  public class Image : Graphic
  {
  }

  public class ScrollRect : MonoBehaviour
  {
  }
}
