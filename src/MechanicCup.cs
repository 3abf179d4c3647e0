/*
 * Sets up a podium mechanic. The skin material follows the lowercased truck color name, and the
 * cup material and animation follow the race position: gold for first, silver for second, bronze
 * for third.
 */
using UnityEngine;

public class MechanicCup : MonoBehaviour
{
    [SerializeField] private GameObject _mechanicSkin;
    [SerializeField] private GameObject _cup;
    [SerializeField] private Animation _cupIdle;
    [SerializeField] private Animation _cupCelebrate;

    public void SetRacePositionAndColor(TruckColor color, int racePosition)
    {

        _mechanicSkin.renderer.material = Resources.Load("Mechanic/mechanic_" + color.ToString().ToLower()) as Material;
        // Positions other than 1 to 3 change only the skin, leaving the cup material and animation
        // as they were.
        if (racePosition == 1)
        {
            _cup.renderer.material = Resources.Load("Mechanic/cup_gold") as Material; 
            animation.CrossFade("hold cup idle");
        }
        else if (racePosition == 2)
        {
            _cup.renderer.material = Resources.Load("Mechanic/cup_silver") as Material; 
            animation.CrossFade("hold cub celebrate");
        }
        else if (racePosition == 3)
        {
            _cup.renderer.material = Resources.Load("Mechanic/cup_bronze") as Material; 
            animation.CrossFade("hold cub celebrate");
        }


    }

}
