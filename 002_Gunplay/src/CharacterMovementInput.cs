/*
 * A character's movement input on the ground plane: X and Z of the direction (the joystick turned
 * into world axes). A value type, so a copy never changes the original; Update changes this value
 * and returns it.
 */
using TrueSync;

public struct CharacterMovementInput
{
    public static readonly CharacterMovementInput Zero = new CharacterMovementInput();

    public FP X { get; private set; }
    public FP Z { get; private set; }

    public CharacterMovementInput Update(FP pX, FP pZ)
    {
        X = pX;
        Z = pZ;
        return this;
    }

    public TSVector ToTSVector()
    {
        return new TSVector(X, 0, Z);
    }

    public static bool operator ==(CharacterMovementInput pLeft, CharacterMovementInput pRight)
    {
        return pLeft.X == pRight.X && pLeft.Z == pRight.Z;
    }

    public static bool operator !=(CharacterMovementInput pLeft, CharacterMovementInput pRight)
    {
        return !(pLeft == pRight);
    }
}
