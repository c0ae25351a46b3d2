using System;

// ----------------------------------------------------------------------------

// Keep track of avatar status for display in the information tray

public class AvatarEventArgs : EventArgs
{
	// ------------------------------------------------------------------------
	
	public AvatarEventArgs(AvatarDef def, bool owned, int ownedTotal, int avatarTotal, string price)
	{
		// All values are fixed when the args are built, so ownership changed later is not
		// reflected.
		Definition = def;
		Owned = owned;
		OwnedTotal = ownedTotal;
		AvatarTotal = avatarTotal;
		Price = price;
	}
	
	// ------------------------------------------------------------------------
	
	public AvatarDef Definition { get; private set; } // avatar definition, used for name/desc
	public bool Owned { get; private set; } // true if user owns the avatar
	public int OwnedTotal { get; private set; } // number of avatars user owns
	public int AvatarTotal { get; private set; } // total number of avatars
	/// <summary>
	/// Price is text ready for display and is not a number.
	/// </summary>
	public string Price { get; private set; } // display price string
	
	// ------------------------------------------------------------------------
}
