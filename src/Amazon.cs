/*
 * Tells whether the installer package name equals one fixed name.
 */
using UnityEngine;

public class Amazon {
	public static bool isItAmazon(){
		return Application.installerName == "com.amazon.venezia";
	}
}
