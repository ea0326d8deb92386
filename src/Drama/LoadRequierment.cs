/*
 * Collects the asset paths a drama command list needs, keyed by path with its ASSET kind.
 * CommandParser passes each command to Add. Add handles each value ToEnumArray returns for the
 * command's requirement: it casts the command to the matching requirement interface to read a
 * name, then builds a path from the folder constants here. TryAddDictionary keeps one entry per
 * path, and the enumerators hand the collected paths to the asset loaders.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Drama
{
	
	public class LoadRequierment
	{
		/// <summary>
		/// FORMAT_PATH is this same folder. DramaDataManager prefixes it to script files, and Add
		/// prefixes it to text files.
		/// </summary>
		private const string TEXT_PATH = "Assets/Download/Data/Drama/ChineseTraditional/";
		public const string FORMAT_PATH = TEXT_PATH;
		public const string BG_PATH = "Assets/Download/Textures/Drama/Bg/";
		public static string[] CHARA_TEX_PATH = 
			{
				"Assets/Download/Textures/Character/LL/",
				"Assets/Download/Textures/Character/L/",
				"Assets/Download/Textures/Character/M/",
				"Assets/Download/Textures/Character/S/",
				"Assets/Download/Textures/Character/LLBg/",
			};
		public const string OBJ_PATH = "Assets/Download/Textures/Drama/Object/";
		public const string EFFECT_PATH = "Assets/Download/Prefabs/Effects/Drama/";

		Dictionary<string, ASSET> m_assets = new Dictionary<string, ASSET>();

		public void Add( ICommand cmd )
		{
			if( cmd.AssetRequierment == ASSET.NONE )
			{
				return;
			}

			// Each value returned for the command's requirement goes through the switch below, so
			// one command can add paths of several kinds.
			ASSET[] enums = BitEnumExtension.BitEnum.ToEnumArray( cmd.AssetRequierment );
			foreach( ASSET asset in enums )
			{
				switch( asset ) {
				case ASSET.BG:
					IBgRequier bgr = cmd as IBgRequier;
					// A null name (the row said "-1") adds nothing.
					if( bgr.BgName == null ) {
						break;
					}
					TryAddDictionary( BG_PATH+bgr.BgName+".png", asset );
					break;
				case ASSET.EFFECT:
					IEffectRequier effr = cmd as IEffectRequier;
					if( effr.EffectName == null ) {
						break;
					}
					TryAddDictionary( EFFECT_PATH+effr.EffectName+".prefab", asset );
					break;
				case ASSET.TEX_CHARA:
					ITextureCharaRequier tcr = cmd as ITextureCharaRequier;
					// -1 means no character, so nothing is loaded.
					if( tcr.IdCharacter == -1 ) {
						break;
					}
					int chara_id = tcr.IdCharacter;
					// For id 20000, paths come from the entering crew's visual instead of the
					// character table. With no crew set, nothing is added.
					if( chara_id == 20000 )
					{
						// Drama で 冒険者Lを利用する場合
						if( SingletonBase<DramaDataManager>.Instance.EnteringCrew != null )
						{
							var adventurers = CrewTexture.SizeL.GetAssetPathes( SingletonBase<DramaDataManager>.Instance.EnteringCrew.Visual );
							foreach( var p in adventurers )
							{
								TryAddDictionary( p, asset );
							}
						}
					}
					else
					{
						CharacterData chara_data = DataTableManager.GetData<CharacterData>( chara_id );
						if( chara_data != null )
						{
							// The normal and awakened L-size textures are each added only when the
							// table's tex_0 or tex_1 entry is not "-1".
							string adventurer_path = HeroUtil.GetTexturePath( chara_id, CharacterData.CHARA_TEX_SIZE.L_SIZE, HeroAwakeningTypeDef.Normal );
							if( chara_data.chara_tex_data[(int)CharacterData.CHARA_TEX_SIZE.L_SIZE].tex_0 != "-1" )
							{
								TryAddDictionary( adventurer_path, asset );
							}
							adventurer_path = HeroUtil.GetTexturePath( chara_id, CharacterData.CHARA_TEX_SIZE.L_SIZE, HeroAwakeningTypeDef.Awakening );
							if( chara_data.chara_tex_data[(int)CharacterData.CHARA_TEX_SIZE.L_SIZE].tex_1 != "-1" )
							{
								TryAddDictionary( adventurer_path, asset );
							}
						}
						else
						{
							Debug.LogError( "キャラが定義されていません\n"+tcr.IdCharacter );
						}
					}

					break;
				case ASSET.TEX_OBJ:
					ITextureObjectRequier ttr = cmd as ITextureObjectRequier;
					if( ttr.TexName == null ) {
						break;
					}
					TryAddDictionary( OBJ_PATH+ttr.TexName+".png", asset );
					break;
				case ASSET.TEXT:
					ITextRequier tr = cmd as ITextRequier;
					// The story and chapter come from DramaDataManager's statics, so Load must set
					// them before parsing. For example, story A, chapter 3 and text T give this
					// folder + "A/3_txt/T.txt".
					string txt_path = TEXT_PATH+string.Format( "{0}/{1}_txt/{2}.txt", DramaDataManager.s_Story,DramaDataManager.s_Chapter,tr.DramaTextName );
					TryAddDictionary( txt_path, asset );
					break;
				default:
					break;
				}
			}
		}

		/// <summary>
		/// The first ASSET kind for a path wins; a later command needing the same file adds
		/// nothing.
		/// </summary>
		void TryAddDictionary( string name, ASSET type )
		{
			if( !m_assets.ContainsKey( name ) ) {
				m_assets.Add( name, type );
			}
		}
		
		public IEnumerator< KeyValuePair<string,ASSET> > GetLoadAssets(){
			// The Dictionary enumerator becomes invalid if Add runs again while it is in use.
			return m_assets.GetEnumerator();
		}

		public IEnumerator<string> GetLoadAssetPaths()
		{
			return m_assets.Keys.GetEnumerator();
		}
	}
}
