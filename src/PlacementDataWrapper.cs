/*
 * Pairs a ship placement record with the file id and placement id identifying it.
 */
using UnityEngine;
using System.Xml.Serialization;

public class PlacementDataWrapper
{
	public int file_id;
	public int  placemet_id;
	public BtlShipPlacementData data;

	public PlacementDataWrapper(int file_id,int placement_id,BtlShipPlacementData data)
	{
		this.file_id = file_id;
		placemet_id = placement_id;
		this.data = data;
	}
}
