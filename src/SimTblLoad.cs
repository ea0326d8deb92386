/*
 * Maps the table file motion_data.txt to the BtlMotionData record type through DataDefine.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class SimTblLoad : DataTableLoader{

    private Dictionary<string, Type> def = new Dictionary<string, Type>(){
        {"motion_data.txt",	  typeof(BtlMotionData)}
    };

    public override Dictionary<string, Type> DataDefine{
		get { return def; }
	}
}
