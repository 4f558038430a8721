// Stand-in for TrueSync's TSTransform and TSTransform2D: fixed-point position/rotation/scale kept in step with the Unity Transform.
using UnityEngine;

namespace TrueSync
{
    public class TSTransform : MonoBehaviour
    {
        // The fixed-point values and the Unity values they were last synced with; when code moves the
        // Unity Transform directly, the next read takes the new Unity value.
        private TSVector _position;
        private Vector3 _syncedPosition;
        private TSQuaternion _rotation = TSQuaternion.identity;
        private Quaternion _syncedRotation = Quaternion.identity;

        public void Initialize()
        {
            _syncedPosition = transform.position;
            _position = _syncedPosition.ToTSVector();
            _syncedRotation = transform.rotation;
            _rotation = _syncedRotation.ToTSQuaternion();
        }

        public TSVector position
        {
            get
            {
                if (!transform.position.Equals(_syncedPosition))
                {
                    _syncedPosition = transform.position;
                    _position = _syncedPosition.ToTSVector();
                }
                return _position;
            }
            set
            {
                transform.position = value.ToVector();
                _syncedPosition = transform.position;
                _position = value;
            }
        }

        public TSQuaternion rotation
        {
            get
            {
                if (!transform.rotation.Equals(_syncedRotation))
                {
                    _syncedRotation = transform.rotation;
                    _rotation = _syncedRotation.ToTSQuaternion();
                }
                return _rotation;
            }
            set
            {
                transform.rotation = value.ToQuaternion();
                _syncedRotation = transform.rotation;
                _rotation = value;
            }
        }

        public TSVector scale
        {
            get { return transform.localScale.ToTSVector(); }
            set { transform.localScale = value.ToVector(); }
        }

        public TSVector forward
        {
            get { return rotation * TSVector.forward; }
        }

        public void LookAt(TSVector pTarget)
        {
            rotation = TSQuaternion.LookRotation(pTarget - position);
        }
    }

    public class TSTransform2D : MonoBehaviour
    {
        private TSVector2 _position;
        private FP _rotation;

        public void Initialize()
        {
            Vector3 p = transform.position;
            _position = new TSVector2(p.x, p.y);
            _rotation = transform.eulerAngles.z;
        }

        public TSVector2 position
        {
            get { return _position; }
            set
            {
                _position = value;
                transform.position = new Vector3(value.x.AsFloat(), value.y.AsFloat(), transform.position.z);
            }
        }

        // Degrees around the z axis.
        public FP rotation
        {
            get { return _rotation; }
            set
            {
                _rotation = value;
                transform.rotation = Quaternion.Euler(0f, 0f, value.AsFloat());
            }
        }
    }
}
