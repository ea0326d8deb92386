/*
 * Named index for random seed data; RAND_SEED, at index 0, is its only entry.
 */
using UnityEngine;

public enum RAND_SEED_IDX
{
	RAND_SEED,
}
