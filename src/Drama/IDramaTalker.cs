/*
 * Contract for a drama speaker: it exposes its state flags and the calls that prepare, begin and
 * end its talk.
 */
using UnityEngine;

namespace Drama
{
	public interface IDramaTalker
	{
		int CharacterID { get; }
		bool IsActive { get; }
		bool IsTalking { get; }
		bool IsReadyToTalk { get; }
		TalkBox TalkingBox { get;}
		void Init();
		void ReadyForTalk(ICommand cmd);
		void BeginTalk(ICommand cmd, DramaTextData text);
		void EndTalk();
	}
}
