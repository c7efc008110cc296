// Stands in for the Firebase Unity SDK core (Firebase.FirebaseApp): dependencies are always available.
using System.Threading.Tasks;

namespace Firebase
{
	public enum DependencyStatus { Available, UnavailableOther }

	public enum LogLevel { Debug }

	public sealed class FirebaseApp
	{
		public static LogLevel LogLevel { get; set; }

		public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
		{
			return Task.FromResult(DependencyStatus.Available);
		}
	}
}
