/*
 * Holds the saved player state as a plain object that CPlayerDAO converts to and from JSON; every
 * member is a public auto-property except _InviteBank, which is a public field.
 */
using System;

public class CPlayer
{
    public int _Coins {
		get;
		set;
	}

	public int _Progress {
		get;
		set;
	}

	public bool _OnNext {
		get;
		set;
	}

	public bool _FacebookActive {
		get;
		set;
	}

	public bool _MusicEnabled {
		get;
		set;
	}

	public bool _FinishedLastLevel {
		get;
		set;
	}

	public bool _NotificationsDisabled {
		get;
		set;
	}

	public int _UpdatePacksUnlocked {
		get;
		set;
	}

    public bool _SawTutorial {
        get;
        set;
    }

    public bool _AdFree {
        get;
        set;
    }

    public int _NoAdShown {
        get;
        set;
    }

    public bool _NotifyRegistered {
        get;
        set;
    }

    public bool _EyeUsed {
        get;
        set;
    }

    public bool _TweetAppDone {
        get;
        set;
    }

    public bool _FollowDone {
        get;
        set;
    }

    public bool _LikeDone {
        get;
        set;
    }

    public bool _RateDone {
        get;
        set;
    }

    /// <summary>
    /// Coins still to be paid out for friend invites, starting at 50; each invited friend takes 5,
    /// and the value is kept within 0 to 50.
    /// </summary>
    public int _InviteBank = 50;

    /// <summary>
    /// CPlayerDAO's defaults for a new player leave these lists null.
    /// </summary>
    public System.Collections.Generic.List<string> _KeyboardLabels {
        get;
        set;
    }

    public System.Collections.Generic.List<int> _RandomKeys {
        get;
        set;
    }

    public System.Collections.Generic.List<int> _RemovedKeyIndices {
        get;
        set;
    }

    public bool _LettersExposed {
        get;
        set;
    }

    public Nullable<int> _ExposedLetterIndex {
        get;
        set;
    }
}
