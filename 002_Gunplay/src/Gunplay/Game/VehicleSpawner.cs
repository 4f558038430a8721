/*
 * Sits on a vehicle spawn point of a camp configuration and builds the vehicle VehicleID names
 * there: the synced vehicle controller with the model Prefab/Vehicle/<ModelName>/<ModelName>,
 * placed under GameObjectHolder's VehicleRoot.
 */
using Gunplay.Data;
using TrueSync;
using UnityEngine;

namespace Gunplay.Game
{
    public class VehicleSpawner : MonoBehaviour
    {
        private const string CONTROLLER_PATH = "Prefab/Vehicle/VehicleController";
        private const string MODEL_PATH = "Prefab/Vehicle/{0}/{0}";

        public string VehicleID;

        public VehicleController SpawnVehicle()
        {
            VehicleData vehicleData = VehicleDataManager.Instance.Find(VehicleID);

            GameObject prefab = Resources.Load<GameObject>(CONTROLLER_PATH);
            GameObject vehicleGobj = TrueSyncHolder.Instance.SyncedInstantiate(prefab, transform.position.ToTSVector(), transform.rotation.ToTSQuaternion());
            vehicleGobj.transform.SetParent(GameObjectHolder.Instance.VehicleRoot.transform);

            VehicleController vehicle = vehicleGobj.GetComponent<VehicleController>();
            vehicle.SetModel(Instantiate(Resources.Load<GameObject>(string.Format(MODEL_PATH, vehicleData.ModelName))));
            vehicle.InitStaticData(vehicleData);
            return vehicle;
        }
    }
}
