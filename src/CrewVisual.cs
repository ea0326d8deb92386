/// <summary>
/// Holds a crew member's type, base visual id and up to three accessory records for display. The
/// SvUserCrewData overload of Set finds the crew type in the crewList base data by crew_id. It then
/// passes that type, the three skill ids and the visual id to the five-argument overload. That
/// overload looks up each nonzero skill in the CrewAccessoryData table, keyed by crew type.
/// </summary>
public class CrewVisual {
	private int					crew_type;
	private int					visual_id;

	private CrewAccessoryData	accessory_1;
	private CrewAccessoryData	accessory_2;
	private CrewAccessoryData	accessory_3;

	public CrewVisual() {
	}

	/**
	* サブウェポン1の取得
	*/
	public CrewAccessoryData Accessory_1 {
		get { return accessory_1; }
	}

	/**
	* サブウェポン2の取得
	*/
	public CrewAccessoryData Accessory_2 {
		get { return accessory_2; }
	}

	/**
	* サブウェポン3の取得
	*/
	public CrewAccessoryData Accessory_3 {
		get { return accessory_3; }
	}
	
	/**
	* ベースビジュアルの取得
	*/
	public int BaseVisual {
		get { return visual_id; }
	}

	public int CrewType {
		get { return crew_type; }
	}

	public void Set(SvUserCrewData user_data) {
		Set(BaseDataManager.GetBaseData().crewList[user_data.crew_id].crew_type_id,
			user_data.skill1_id,
			user_data.skill2_id,
			user_data.skill3_id,
			user_data.visual_id
		);
	}

	public void Set(int crew_type, int skill_id_1, int skill_id_2, int skill_id_3, int visual_id) {
		this.crew_type = crew_type;
		// A zero skill id skips the lookup, so the slot keeps whatever an earlier Set stored, or
		// null on a new instance.
		if(skill_id_1 != 0) {
			accessory_1 = DataTableManager.GetData<CrewAccessoryData>(crew_type, skill_id_1);
		}
		if(skill_id_2 != 0) {
			accessory_2 = DataTableManager.GetData<CrewAccessoryData>(crew_type, skill_id_2);
		}
		if(skill_id_3 != 0) {
			accessory_3 = DataTableManager.GetData<CrewAccessoryData>(crew_type, skill_id_3);
		}
		this.visual_id = visual_id;
	}
}
