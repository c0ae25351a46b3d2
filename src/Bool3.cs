/*
 * A serializable set of three booleans, one each for X, Y and Z.
 */
using System;

[Serializable]
public struct Bool3
{
    // Fields
    public bool X, Y, Z;

    public Bool3(bool x, bool y, bool z)
    {
        // Set values
        X = x; Y = y; Z = z;
    }
}
