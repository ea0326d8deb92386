/*
 * Tracks SimShip objects inside this trigger: entering adds the ship, leaving removes one entry,
 * and SimIslandColChecker reads the result through LandShipList.
 */
using UnityEngine;
using System.Collections.Generic;

public class SimIslandColCheckerChild : MonoBehaviour {

	private List<SimShip> m_land_ship_list = new List<SimShip>();

	public List<SimShip> LandShipList
	{
		get { return m_land_ship_list; }
	}

	
	public void OnTriggerEnter(Collider col)
    {
		SimShip ship = col.gameObject.GetComponent<SimShip>();
		if(ship != null){
			m_land_ship_list.Add( ship );
		}
    }

    public void OnTriggerExit(Collider col)
    {
		SimShip ship = col.gameObject.GetComponent<SimShip>();
		if(ship != null){
			if(m_land_ship_list.Contains(ship)) m_land_ship_list.Remove(ship);
		}
    }
}
