using UnityEngine;

public class StarRequirements : MonoBehaviour {

    /// <summary>
    /// Thresholds are checked as move limits, so they should be non-decreasing from 3 stars to 1.
    /// </summary>
    public int reqFor3 = 1;		//three stars = win in this amount of moves or less
    public int reqFor2 = 2;		//two stars = win in this amount of moves or less
    public int reqFor1 = 3;		//one star = win in this amount of moves or less

}
