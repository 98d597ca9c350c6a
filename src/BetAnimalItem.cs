/*
 * Bet target with a position offset and a coin spawn point. Start wires its button to onBetAnimal,
 * which has an empty body.
 */
using UnityEngine;

public class BetAnimalItem : MonoBehaviour
{
    public Vector2 offsetPos;
    public Transform spawnpointCoin;
    public UI_Button btnBetAnimal;

    void Start()
    {
        this.btnBetAnimal.AddEventListener(this.gameObject, "onBetAnimal");
    }

    void onBetAnimal()
    {
    }
}
