// Stand-in for Unity's bridge to Java, part of the Unity engine stand-in: a Java class here is the
// C# class whose full name is the Java class's name, and a call picks the method by name and
// argument types.
using System;
using System.IO;
using System.Reflection;

namespace UnityEngine {
	public class AndroidJavaObject {
		private readonly Type _type;
		private readonly object _target;

		internal AndroidJavaObject(Type type, object target) {
			_type = type;
			_target = target;
		}

		public void Call(string methodName, params object[] args) {
			Invoke(methodName, args);
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args) {
			return (ReturnType)Invoke(methodName, args);
		}

		protected object Invoke(string methodName, object[] args) {
			return _type.GetMethod(methodName, Type.GetTypeArray(args)).Invoke(_target, args);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(FindClass(className), null) {
		}

		/// <summary>
		/// A Java object comes back wrapped in an AndroidJavaObject.
		/// </summary>
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) {
			object result = Invoke(methodName, args);
			if (typeof(ReturnType) == typeof(AndroidJavaObject)) {
				result = new AndroidJavaObject(result.GetType(), result);
			}
			return (ReturnType)result;
		}

		/// <summary>
		/// Like an app's class loader, which sees every class packed into the app, this looks in each
		/// assembly of the program's folder.
		/// </summary>
		private static Type FindClass(string className) {
			foreach (string path in Directory.GetFiles(AppContext.BaseDirectory, "*.dll")) {
				Type type = Assembly.LoadFrom(path).GetType(className);
				if (type != null) {
					return type;
				}
			}
			throw new TypeLoadException("java.lang.ClassNotFoundException: " + className);
		}
	}
}

namespace com.unity3d.player {
	using UnityEngine;

	public static class UnityPlayer {
		/// <summary>
		/// How Java code reaches a GameObject: finds it by name and sends it the message.
		/// </summary>
		public static void UnitySendMessage(string objectName, string methodName, string message) {
			GameObject go = GameObject.Find(objectName);
			if (go != null) {
				go.SendMessage(methodName, message);
			}
		}
	}
}
