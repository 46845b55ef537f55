// Stand-in for the Firebase SDK (Firebase.FirebaseApp): no Google services here; the dependency check answers Available.
using System;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
    }

    public sealed class FirebaseApp
    {
        public static DependencyStatus CheckDependencies()
        {
            Console.WriteLine("[Firebase] CheckDependencies: Available");
            return DependencyStatus.Available;
        }

        public static Task<DependencyStatus> FixDependenciesAsync()
        {
            return Task.FromResult(CheckDependencies());
        }
    }
}
