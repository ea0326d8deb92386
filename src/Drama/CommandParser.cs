/*
 * Turns drama script text into an ordered command list. Each line is split on commas, column 1
 * selects the command type, and a new instance of the mapped class parses the whole row. Every
 * kept command is also passed to LoadRequierment, which gathers the asset paths the list needs;
 * GetLoadAssets and GetLoadAssetPaths expose them. After the text, forced awakening and join-in
 * events and one EndCommand are appended, so a parsed list ends on END.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Drama
{
	public class CommandParser
	{
		/// <summary>
		/// Column 1 of every row holds the COMMAND name; column 0 is the branch that each command
		/// stores.
		/// </summary>
		public const int CMD_INDEX = 1;
		public const int WORD_SPEED_INDEX = 9;
		public const int NO_NEED_TAP_INDEX = 10;
		private List<ICommand> m_commands;
		LoadRequierment m_requeset;

		public CommandParser( string data )
		{
			using (StringReader reader = new StringReader(data))
			{
			    Parse( reader );
			    reader.Close();
			}
		}

		/// <summary>
		/// Every class here is built with Activator.CreateInstance, so each needs a public
		/// parameterless constructor.
		/// </summary>
		static readonly Dictionary<COMMAND, System.Type> s_cmd_types = new Dictionary<COMMAND, System.Type>
		{
			{ COMMAND.INIT				, typeof( InitCommand ) },
			{ COMMAND.TALK				, typeof( TalkCommand ) },
			{ COMMAND.TALK_OUT			, typeof( TalkOutsideCommand ) },
			{ COMMAND.NARRATION			, typeof( NarrationCommand ) },
			{ COMMAND.BGM				, typeof( BgmCommand ) },
			{ COMMAND.BG				, typeof( BgCommand ) },
			{ COMMAND.SE				, typeof( SeCommand ) },
			{ COMMAND.EFFECT			, typeof( EffectCommand ) },
			{ COMMAND.TWEEN_SCREEN		, typeof( TweenScreenCommand ) },
			{ COMMAND.WAIT				, typeof( WaitCommand ) },
			{ COMMAND.PUT_CHARA			, typeof( PutCharaCommand ) },
			{ COMMAND.PUT_OBJ			, typeof( PutObjCommand ) },
			{ COMMAND.SELECTION_SET		, typeof( SelectionSetCommand ) },
			{ COMMAND.SELECTION			, typeof( SelectionCommand ) },
			{ COMMAND.FADE				, typeof( FadeCommand ) },
			{ COMMAND.TUTORIAL			, typeof( TutorialCommand ) },
			{ COMMAND.EXPLANATION		, typeof( ExplanationCommand ) },
			{ COMMAND.TALK_SYS			, typeof( TalkSystemCommand ) },
			{ COMMAND.SCENE_CHANGE		, typeof( SceneChangeCommand ) },
			{ COMMAND.CLEAR				, typeof( ClearCommand ) },
			{ COMMAND.JOIN_IN			, typeof( JoinInCommand ) },
			{ COMMAND.AWAKENING			, typeof( AwakeningCommand ) },
			{ COMMAND.END				, typeof( EndCommand ) },
		};

		public void Dispose()
		{
			m_commands.Clear();
			m_commands = null;
		}

		void Parse( StringReader reader )
		{
			m_commands = new List<ICommand>();
			m_requeset = new LoadRequierment();
			int row_num = 1;
			// Peek returns -1 only at the end of the text, so the loop reads every line, including
			// a last line with no newline.
			while( -1 < reader.Peek() )
			{
				string line = reader.ReadLine();
				// Quoting is not handled, so a comma inside a field starts a new column.
				string[] datas = line.Split( ',' );

				ICommand cmd = CreateCommand( datas, row_num );

				// Null results (short or unknown rows) and the file's own END rows are dropped and
				// add no assets.
				if( cmd != null && cmd.CmdType != COMMAND.END )
				{
					m_commands.Add( cmd );
					m_requeset.Add( cmd );
				}

				// row_num counts every text line, kept or not, so it matches the line number in
				// the file.
				row_num++;

			}
			// 強制的に加入イベント追加
			if( HeroAwakeningScene.IsValid ) {
				m_commands.Add( new AwakeningCommand() );
			}
			if( DramaDataManager.IsJoinInValid ) {
				m_commands.Add( new JoinInCommand() );
			}
			// The file's own END lines are left out: the one closing EndCommand comes after the
			// forced events.
			m_commands.Add( new EndCommand() );
		}

		/// <summary>
		/// Returns null when a row has no column 1 or its text is not a COMMAND name, so blank and
		/// header lines are skipped.
		/// </summary>
		public static ICommand CreateCommand( string[] datas, int row_num )
		{
			COMMAND cmd;
			if( datas.Length <= CMD_INDEX )
			{
				return null;
			}
			try
			{
				cmd = ( COMMAND )System.Enum.Parse( typeof( COMMAND ), datas[ CMD_INDEX ] );
			}
			catch( System.ArgumentException )
			{
				return null;
			}
			ICommand instance = ( ICommand )System.Activator.CreateInstance( s_cmd_types[ cmd ] );
			// A row whose parameters fail to parse still returns its instance, with any fields set
			// before the failure left as they are.
			try
			{
				instance.Parse( datas );
			}
			catch( System.Exception e )
			{
				string err_msg = string.Format( "コマンドのパラメータが不正\n{0}行目 {1} コマンド: {2}", row_num.ToString(), cmd.ToString(), e.Message );
			}
			return instance;
		}

		public IEnumerator< KeyValuePair<string,ASSET> > GetLoadAssets(){
			return m_requeset.GetLoadAssets();
		}

		public IEnumerator< string > GetLoadAssetPaths(){
			return m_requeset.GetLoadAssetPaths();
		}

		public ICommand GetCommand( int index )
		{
			// Out-of-range indexes return null instead of throwing, so a caller can step one past
			// the end.
			if( index < 0 || m_commands.Count <= index )
			{
				return null;
			}
			return m_commands[ index ];
		}
	}
}
