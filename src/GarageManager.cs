/*
 * Sets up one garage per truck color. SetColor stores the garage's color and swaps the inner wall
 * material. Start compares that stored color with the local client's truck and, on a match, caches
 * the collider zone so Update can pulse its alpha until the race finishes. SpawnMechanic creates a
 * mechanic at a numbered spawn point, skins it in the garage color and hands it a truck and
 * waypoints. Start reads _truckColor, so SetColor needs to have run first for the local-garage
 * check to see the assigned color.
 */
using UnityEngine;

public class GarageManager : MonoBehaviour
{
    [SerializeField] private GameObject _mechanicPrefab;

    private TruckColor _truckColor;
    public TruckColor TruckColor
    {
        get { return _truckColor; }
        private set { _truckColor = value; }
    }
    private GameObject _colliderZone;
    private Color _colliderZoneColor;
    private bool _isLocalPlayerGarage;

    private void Start()
    {
        TruckColor truckColor = GameManagerMTR.Instance.LocalClientTruck.GetComponent<MonsterTruck>().GetColor();
        // Only the garage whose color equals the local truck's gets the pulsing zone; every other
        // garage leaves _isLocalPlayerGarage false, so its Update does nothing.
        if (truckColor == _truckColor)
        {
            _isLocalPlayerGarage = true;
            _colliderZone = gameObject.transform.Find("Garage_ColliderZone").gameObject;
            _colliderZoneColor = _colliderZone.renderer.material.color;
        }
    }

    private void Update()
    {
        if (_isLocalPlayerGarage && GameManagerMTR.Instance != null && GameManagerMTR.Instance.RaceStatus != RaceStatus.RaceFinished)
        {
            //ping pong the alpha of the current garage collider
            _colliderZoneColor.a = Mathf.PingPong(Time.time * 2, 1);
            // Color is a struct, so the new alpha only shows once it is written back to the
            // material. Time.time * 2 through PingPong(…, 1) runs a full 0→1→0 cycle each second;
            // for example, at 0.25 s alpha is 0.5 rising, and at 0.75 s it is 0.5 falling.
            _colliderZone.renderer.material.color = _colliderZoneColor;
        }
    }

    public void SpawnMechanic(int spawnIndex, Transform wayPointContainer, GameObject truck)
    {
        // The spawn point is looked up by name, so index 2 finds the child
        // "Garage_SpawnContainer2".
        Transform spawnPoint = transform.Find("Garage_SpawnContainer" + spawnIndex);
 		GameObject mechanic = Instantiate (_mechanicPrefab, spawnPoint.position, Quaternion.identity) as GameObject;
        //assign the correct skin to the mechanic
        Transform mechSkin = mechanic.transform.Find("Mechanic01");
        // The skin material path is built from the stored garage color, not from the truck passed
        // in.
        mechSkin.renderer.material = Resources.Load("Mechanic/mechanic_" + _truckColor) as Material;
        
        MechanicController mc = mechanic.GetComponent<MechanicController>();
        mc.AssignToTruck(spawnPoint, wayPointContainer, truck);
    }

    /// <summary>
    /// Just here to recolor the interiorwall
    /// </summary>
    public void SetColor(TruckColor truckColor)
    {
        // This stored color is what Start compares and what SpawnMechanic uses for skins.
        _truckColor = truckColor;
        Transform innerWall = gameObject.transform.Find("Garage_innerwall");
        innerWall.renderer.material = Resources.Load("Garage/garage_innerwall_" + truckColor) as Material;
    }
}
