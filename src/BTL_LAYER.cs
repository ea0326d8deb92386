/// <summary>
/// Layers of the battle's 3D objects. SKILL_CAMERA_OBJECT is the layer SkillManager moves the skill's
/// actors, models and particles to while the skill camera shows them.
/// </summary>
public enum BTL_LAYER
{
	SKILL_CAMERA_OBJECT = 12,
}
