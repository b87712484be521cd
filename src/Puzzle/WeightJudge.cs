using UnityEngine;

namespace Puzzle { 
public class WeightJudge : MonoBehaviour
{
    GameObject Weight;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public bool getBool(bool judge)
    {
            Debug.Log(judge);
            return judge;

    }
    public void setBool(bool judge)
    {
        getBool(judge);
    }
    public void OnCollisionEnter2D(Collision2D collision)
    {

        // Touching an object tagged "Finish" logs true; the value is only logged, not kept.
        if (collision.gameObject.tag == "Finish")
        {
            setBool(true);
        }
    }

    }
}
