/*
 * Sequence states for the compose screen, and the contracts that link its sequence manager to its
 * components: each component receives the manager in OnBeginScene and can switch the sequence with
 * ChangeSeq.
 */
using UnityEngine;

namespace Compose {
	public enum ComposeSeqence {
		TOP,
		TRAINING,
		EVOLVE,
	}


	/// <summary>
	/// 錬成シーケンスを制御するマネージャのインターフェース
	/// </summary>
	public interface IComposeSequenceManager {
		void ChangeSeq(ComposeSeqence seq);

		FullWindow TopBar { get; }
	}


	/// <summary>
	/// 錬成画面で使用されるのコンポーネントが実装しているインターフェース
	/// </summary>
	public interface IComposeComponent {
		/// <summary>
		/// シーケンスが切り替わることにコールされる
		/// </summary>
		void OnBeginScene(IComposeSequenceManager sequencer);
	}
}
