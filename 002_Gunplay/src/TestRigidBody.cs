/*
 * Moves a Rigidbody on the ground plane: Update reads the Horizontal and Vertical axes into
 * m_Move, and FixedUpdate applies it as velocity.
 */
using UnityEngine;

public class TestRigidBody : MonoBehaviour
{
    #region Field
    [SerializeField] private Rigidbody Rigidbody;

    private Vector3 m_Move;
    #endregion

    #region Function
    private void Update()
    {
        var hor = Input.GetAxis("Horizontal");
        var ver = Input.GetAxis("Vertical");

        this.m_Move = ver * Vector3.forward + hor * Vector3.right;
    }

    private void FixedUpdate()
    {
        // Only x and z are replaced. The current y velocity is kept, so gravity still acts.
        this.Rigidbody.velocity = new Vector3(this.m_Move.x, this.Rigidbody.velocity.y, this.m_Move.z);
    }
    #endregion
}
