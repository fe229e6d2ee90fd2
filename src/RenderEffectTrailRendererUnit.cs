/*
 * Plays a trail effect by copying this object's TrailRenderer: the renderer here stays disabled as
 * a template, and each play makes a child copy that keeps only its Transform and TrailRenderer and
 * is set to auto-destruct. Play and Stop only post an order, which Update carries out on its next
 * run, and the enable hooks hold the copy's trail while this component is off.
 */
using UnityEngine;

namespace Garveto {
  [ExecuteInEditMode]
  public class RenderEffectTrailRendererUnit : MonoBehaviour {
    /// <summary>
    /// The template's trail time, recorded in Start; -1 until then, which the enable hooks read as
    /// not yet started.
    /// </summary>
    private float m_rendererTime = -1f;
    private GameObject m_trailObject;
    private TrailRenderer m_renderer;
    private int m_isPlayingPrev = -1;
    /// <summary>
    /// The order waiting for Update: 1 play, 0 stop, -1 none. It starts at 1, so the trail plays on
    /// the first Update without a call to Play.
    /// </summary>
    private int m_isPlayingOrder = 1;
    private float m_alpha = 1f;

    /// <summary>
    /// True from a play until the copy is gone, and also before the first Update, while the last
    /// order is still -1.
    /// </summary>
    public bool IsPlaying {
      get {
        return this.m_isPlayingPrev != 0;
      }
    }

    public float Alpha {
      get {
        return this.m_alpha;
      }
      set {
        this.m_alpha = value;
      }
    }

    private void OnEnable() {
      // OnEnable also runs before Start, when no time is recorded and no copy exists, so it stops
      // here.
      if (this.m_rendererTime < 0.0 || this.m_trailObject == null) {
        return;
      }
      TrailRenderer trailRenderer = this.m_trailObject.GetComponent<TrailRenderer>();
      if (trailRenderer == null) {
        return;
      }
      trailRenderer.time = this.m_rendererTime;
    }

    private void OnDisable() {
      if (this.m_rendererTime < 0.0 || this.m_trailObject == null) {
        return;
      }
      TrailRenderer trailRenderer = this.m_trailObject.GetComponent<TrailRenderer>();
      if (trailRenderer == null) {
        return;
      }
      // Trail points older than the trail's time fade, so the largest time keeps the copy's trail
      // whole while this component is disabled; OnEnable puts the recorded time back.
      trailRenderer.time = float.MaxValue;
    }

    private void Start() {
      this.m_renderer = this.GetComponent<TrailRenderer>();
      if (this.m_renderer == null) {
        // Without a TrailRenderer there is nothing to copy, so the component removes itself.
        UnityEngine.Object.Destroy(this);
      } else {
        this.m_rendererTime = this.m_renderer.time;
        this.m_renderer.enabled = false;
        this.m_renderer.autodestruct = false;
      }
    }

    private void Update() {
      if (this.m_trailObject == null) {
        // A copy that auto-destructed or was never made counts as stopped, so a pending play
        // differs from it and takes effect.
        this.m_isPlayingPrev = 0;
      }
      // An order equal to the last one returns here without being cleared and stays pending: a
      // Play while playing waits until the copy is gone, then makes a new one.
      if (this.m_isPlayingPrev == this.m_isPlayingOrder || this.m_isPlayingOrder < 0) {
        return;
      }
      if (this.m_isPlayingOrder == 0) {
        UnityEngine.Object.Destroy(this.m_trailObject);
        this.m_trailObject = null;
      } else if (this.m_isPlayingOrder == 1) {
        if (this.m_trailObject != null) {
          UnityEngine.Object.Destroy(this.m_trailObject);
        }
        // Enabled and auto-destruct are switched on only around Instantiate, so the copy inherits
        // them while the template is set back at once.
        this.m_renderer.enabled = true;
        this.m_renderer.autodestruct = true;
        this.m_trailObject = UnityEngine.Object.Instantiate<GameObject>(this.gameObject);
        this.m_renderer.enabled = false;
        this.m_renderer.autodestruct = false;
        if (this.m_trailObject != null) {
          this.m_trailObject.transform.parent = this.transform;
          this.m_trailObject.transform.localPosition = Vector3.zero;
          this.m_trailObject.transform.localRotation = Quaternion.identity;
          this.m_trailObject.transform.localScale = Vector3.one;
          // The copy is of this whole object, this component included; stripping it keeps the copy
          // from playing on its own first Update and making copies of its own.
          foreach (Component component in this.m_trailObject.GetComponents<Component>()) {
            if (!(component is Transform) && !(component is TrailRenderer)) {
              UnityEngine.Object.Destroy(component);
            }
          }
          TrailRenderer cloneRenderer = this.m_trailObject.GetComponent<TrailRenderer>();
          if (cloneRenderer != null) {
            cloneRenderer.enabled = true;
            cloneRenderer.autodestruct = true;
          }
        }
      }
      this.m_isPlayingPrev = this.m_isPlayingOrder;
      this.m_isPlayingOrder = -1;
    }

    public void Play() {
      this.m_isPlayingOrder = 1;
    }

    public void Stop() {
      this.m_isPlayingOrder = 0;
    }
  }
}
