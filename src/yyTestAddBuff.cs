/*
 * Pressing B adds every configured buff item to the buff manager, if one exists.
 */
using UnityEngine;

public class yyTestAddBuff : MonoBehaviour
{
    public yyBuffItem[] buffToAdd;

    void Start()
    {

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.B))
        {
            if (yyBuffManager.instance != null)
            {
                foreach (yyBuffItem buff in buffToAdd)
                {
                    yyBuffManager.instance.Add(buff);
                }
            }
        }
    }
}
