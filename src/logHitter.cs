using UnityEngine;

/// <summary>
/// Publishes the swing direction of the log: -1 while the Animator's base layer is in the Logs_R
/// state, otherwise 1.
/// </summary>
public class logHitter : MonoBehaviour
{
    Animator thisAnime;
    [Range(-1,1)]
    public int direction=1;
    // Start is called before the first frame update
    void Start()
    {
        thisAnime =GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if(thisAnime.GetCurrentAnimatorStateInfo(0).IsName("Logs_R"))
        {
            direction=-1;
        }
        else
        {
            direction=1;
        }
    }
}
