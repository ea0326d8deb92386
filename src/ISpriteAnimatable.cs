/*
 * Animatable sprite that steps by elapsed time and links into a doubly linked list.
 */
using UnityEngine;

public interface ISpriteAnimatable
{
	/// <param name="time">Time.</param>
	bool StepAnim(float time);

	ISpriteAnimatable prev { get; set; }
	ISpriteAnimatable next { get; set; }
}
