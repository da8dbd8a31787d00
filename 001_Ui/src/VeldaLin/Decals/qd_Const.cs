using UnityEngine;

namespace VeldaLin.Decals
{
	/**
	 * Constant values.
	 */
	public static class qd_Const
	{
		/**
		 * Valid sizes to use as atlases.
		 */
		public static int[] ATLAS_SIZES = new int[] { 32, 64, 128, 256, 512, 1024, 2048, 4096, 8192 };
		/// <summary>
		/// Must stay index-aligned with ATLAS_SIZES, one entry per size from 32 to 8192.
		/// </summary>
		public static string[] ATLAS_SIZES_STRING = new string[] { "32", "64", "128", "256", "512", "1024", "2048", "4096", "8192" };
	}
}
