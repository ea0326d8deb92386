/*
 * Builds the web access objects at startup and then destroys itself. It creates a facade object
 * under its own parent, and for each of the first two SERVER_TYPE values a child holding a
 * ServerWebAccessControl and a ServerWebAccessManager.
 */
using UnityEngine;

public class ServerWebAccessInitializer : MonoBehaviour
{
	void Awake()
	{
		// 偵察兵リクエストファサード
		var objFacade = new GameObject("webaccess_facade");
		objFacade.AddComponent<ServerWebRequestFacade>();
		objFacade.transform.parent = transform.parent;

		for (int i = 0; i < 2; i++)
		{
			var objStaff = new GameObject("webaccess_manager_" + ((SERVER_TYPE)i).ToString());

			// サーバ通信偵察兵(Type別)設定
			var managerConfig = new ServerWebAccessManager.ConfigParam();

			// サーバ通信偵察兵（プロセス別）設定
			var engineerConfig = new ServerWebAccessControl.ConfigParam();

			// SIM gets verbose management and encrypted parameters, CHAT neither, and both send
			// the same user agent. The control's Init returns null if the type is already
			// registered, and the manager then receives that null.
			switch ((SERVER_TYPE)i)
			{
				case SERVER_TYPE.SIM:
					managerConfig.verbose = true;
					engineerConfig.encryptParam = true;
					engineerConfig.stUserAgent = "DORBETOR Web Client for SEN 2015";
					break;
				case SERVER_TYPE.CHAT:
					managerConfig.verbose = false;
					engineerConfig.encryptParam = false;
					engineerConfig.stUserAgent = "DORBETOR Web Client for SEN 2015";
					break;
			}

			// 偵察兵設定
			ServerWebAccessControl engineer = objStaff.AddComponent<ServerWebAccessControl>().Init((SERVER_TYPE)i, engineerConfig);

			// 管理責任者設定
			objStaff.AddComponent<ServerWebAccessManager>().Init((SERVER_TYPE)i, engineer, managerConfig);

			// 偵察兵に対しての親
			objStaff.transform.parent = objFacade.transform;
		}

		Destroy(gameObject);
	}
}
