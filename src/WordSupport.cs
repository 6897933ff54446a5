using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene prop shown or hidden through the Animator bool Active; anim is only set once Start has
/// run.
/// </summary>
public class WordSupport : MonoBehaviour
{
    Animator anim;
    public RectTransform wordPanel;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Appear()
    {
        anim.SetBool("Active", true);
    }

    public void Disappear()
    {
        anim.SetBool("Active", false);
    }
}
