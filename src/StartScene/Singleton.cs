/*
 * Generic MonoBehaviour singleton: each Awake overwrites the static Instance, which stays null
 * until some Awake runs.
 */
using UnityEngine;

namespace StartScene
{
	public class Singleton<T> : MonoBehaviour where T :MonoBehaviour
	{
		private static T _instance;
		public static T Instance
		{
			get { return _instance; }
		}
		protected void Awake()
		{
			_instance = this as T;
		}
	}
}
