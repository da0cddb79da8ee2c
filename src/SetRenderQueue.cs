/*
 * Sets the render queue of this object's material, using the serialized mQueue (default 3000) at
 * Start.
 */
using UnityEngine;

public class SetRenderQueue : MonoBehaviour {
    private Renderer mRender;
    [SerializeField] private int mQueue=3000;
    void Start () {
        SetRenderQueueValue(mQueue);
    }
	
    public void SetRenderQueueValue(int val)
    {
        // The renderer is fetched lazily, so another component can call this before Start.
        if (mRender == null)
        {
            mRender = GetComponent<Renderer>();
        }

        if (mRender != null && mRender.material != null)
        {
            mQueue = val;
            mRender.material.renderQueue = mQueue;
        }
    }
}
