/*
 * Class for pro decals constant strings
 */
public class qd_Constant
{

	/* parent to hit transform attribute */
	public const string ParentToHitTransform = "qd_ParentToHitTransform";
}
