using UnityEngine;

public class ArriveGasStationTween : MonoBehaviour
{
    public Animation oilBox;
    public void ArrivedGasStation()
    {
        // Plays the oil box clip forward from its current state.
        ActiveAnimation.Play(oilBox, AnimationOrTween.Direction.Forward);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
