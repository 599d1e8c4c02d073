// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject): the phone is not
// here, so each call prints what is called and with what. GetStatic<string> gives the field's
// name, an object result is a new object named after the call, Get<T> gives default(T).
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		readonly string description;

		public AndroidJavaObject(string className, params object[] args)
		{
			description = className;
			Engine.Print("Android: new " + className + "(" + Join(args) + ")");
		}

		protected AndroidJavaObject(string description, bool quiet)
		{
			this.description = description;
		}

		public override string ToString()
		{
			return description;
		}

		static string Join(object[] args)
		{
			return string.Join(", ", args.Select(a => a == null ? "null" : a.ToString()).ToArray());
		}

		public void Call(string methodName, params object[] args)
		{
			Engine.Print("Android: " + description + "." + methodName + "(" + Join(args) + ")");
		}

		public T Call<T>(string methodName, params object[] args)
		{
			Call(methodName, args);
			return Result<T>(description + "." + methodName + "(" + Join(args) + ")");
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return Call<T>(methodName, args);
		}

		public T GetStatic<T>(string fieldName)
		{
			if (typeof(T) == typeof(string))
			{
				return (T)(object)fieldName;
			}
			return Result<T>(description + "." + fieldName);
		}

		public T Get<T>(string fieldName)
		{
			return default(T);
		}

		static T Result<T>(string name)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
			{
				return (T)(object)new AndroidJavaObject(name, true);
			}
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true)
		{
		}
	}
}
