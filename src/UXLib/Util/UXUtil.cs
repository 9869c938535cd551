/*
 * Provides a static helper that returns the whole seconds elapsed since the Unix epoch in UTC.
 */
namespace UXLib.Util {
	/// <summary>
	///Application utility methods
	/// </summary>
	public class UXUtil : UXLib.Base.UXObject {
        public UXUtil() : base ("Util") {
        }
		/// <summary>
		///Gets the unixtimestamp
		/// </summary>
		/// <returns>The unixtimestamp.</returns>
		public static int GetUnixtimestamp()
		{
			// The int cast drops the fraction, so 12.9 seconds yields 12.
			return (int) (System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1))).TotalSeconds;        
		}
	}
}
