/*
 * Bundles the arguments of SceneManager.ChangeScene into one object and picks a fixed bundle for
 * each listed Scene value. SceneManager.ChangeScene(ChangeSceneParam) unpacks the fields into the
 * long-form call, or into SimMain.ChangeSceneFromSim while the current scene is named "sim".
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChangeSceneParam{
	public string scene;
	public SceneManager.Type type;
	public bool user_data;
	/// <summary>
	/// When true, SceneManager pushes the scene on its back stack once a later scene replaces it,
	/// so BackScene can return to it.
	/// </summary>
	public bool stack;
	public bool use_loading;
	public bool fadein = true;
	public bool fadeout = true;
	public bool assetbundle = true;
	public KeyValuePair<string,object>[] args;

	public ChangeSceneParam(string scene, SceneManager.Type type,
	                        bool user_data, bool stack, bool use_loading, bool fadein = true, bool fadeout = true,
	                        bool assetbundle = true, params KeyValuePair<string,object>[] args)
	{
		this.scene = scene;
		this.type = type;
		this.user_data = user_data;
		this.stack = stack;
		this.use_loading = use_loading;
		this.fadein = fadein;
		this.fadeout = fadeout;
		this.assetbundle = assetbundle;
		this.args = args;
	}
}

public class SceneUtil{
	/// <summary>
	/// Every listed case keeps fades and asset bundles on. Only map uses the loading screen, only
	/// map and sim request user data, and only compose passes args, taken from
	/// ComposeAssets.GetPaths. Any unlisted value gives null.
	/// </summary>
	public static ChangeSceneParam GetSceneChangeParam(Scene scene)
	{
		switch (scene)
		{
		case Scene.compose:
			return new ChangeSceneParam("compose", SceneManager.Type.Object, false, true, false, true, true, true, ComposeAssets.GetPaths());
		case Scene.expedition_map:
			return new ChangeSceneParam("expedition_map", SceneManager.Type.Object, false, false, false, true, true, true);
		case Scene.event_map:
			return new ChangeSceneParam("event_map", SceneManager.Type.Object, false, false, false, true, true, true);
		case Scene.gacha:
			return new ChangeSceneParam("gacha", SceneManager.Type.Object, false, true, false, true, true, true);
		case Scene.map:
			return new ChangeSceneParam("map", SceneManager.Type.Object, true, true, true, true, true, true);
		case Scene.scout:
			return new ChangeSceneParam("scout", SceneManager.Type.Object, false, true, false, true, true, true);
		case Scene.sim:
			return new ChangeSceneParam("sim", SceneManager.Type.Object, true, true, false, true, true, true);
		case Scene.opening:
			return new ChangeSceneParam("opening", SceneManager.Type.Object, false, false, false, true, true, true);
		default:
			return null;

		}
	}
}
