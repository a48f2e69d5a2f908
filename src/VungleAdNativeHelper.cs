using UnityEngine;

/// <summary>
/// The native helper over Unity's bridge to Java: calls go to the Java object that the class's
/// static instance method gives.
/// </summary>
public class VungleAdNativeHelper : IVungleAdNativeHelper {

	private AndroidJavaObject _instance = null;

	public void CreateInstance(string className, string instanceMethod) {
		AndroidJavaClass javaClass = new AndroidJavaClass(className);
		_instance = javaClass.CallStatic<AndroidJavaObject>(instanceMethod);
	}

	public void Call(string methodName, params object[] args) {
		_instance.Call(methodName, args);
	}

	/// <summary>
	/// The signature is not needed to pick the method; the one argument is passed as it is.
	/// </summary>
	public void Call(string methodName, string signature, object arg) {
		_instance.Call(methodName, new object[]{arg});
	}

	public ReturnType Call<ReturnType>(string methodName, params object[] args) {
		return _instance.Call<ReturnType>(methodName, args);
	}
}
