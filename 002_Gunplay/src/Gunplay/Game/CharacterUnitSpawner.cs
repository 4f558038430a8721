/*
 * Creates a character's physics simulator at the behaviour's position and puts both on the camp's
 * collision layer. Camp 0 uses CAMP_0, camp 1 uses CAMP_1, and any other camp stays on layer 0. It
 * then registers the simulator for collisions and wraps it in a CharacterUnit. The caller must
 * still call InitStaticData.
 */
using UnityEngine;


namespace Gunplay.Game
{
    public class CharacterUnitSpawner
    {
        public static CharacterUnit Spawn(TrueSyncBaseBehaviour pBehaviour, byte pCamp)
        {
            CharacterPhysicalSimulator lPhysicalSimulator = new CharacterPhysicalSimulator(pBehaviour.name, pBehaviour.tsTransform.position);
            int lLayerNumber = 0;

            if (pCamp == 0)
            {
                lLayerNumber = LayerMask.NameToLayer("CAMP_0");
            }
            else if (pCamp == 1)
            {
                lLayerNumber = LayerMask.NameToLayer("CAMP_1");
            }

            pBehaviour.gameObject.layer = lLayerNumber;

            lPhysicalSimulator.SetLayer(lLayerNumber);
            // CharacterUnit casts this owner to CharacterInputController, so the behaviour passed
            // in must be one.
            lPhysicalSimulator.SetClassOwner(pBehaviour);
            SchedulerService.EnableCollision(lPhysicalSimulator);

            CharacterUnit lCharacterUnit = new CharacterUnit(lPhysicalSimulator);
            return lCharacterUnit;
        }
    }
}
