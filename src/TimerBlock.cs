/*
 * A block with a countdown: each move call with a nonzero direction lowers its life, and it
 * deactivates itself once life falls below zero. Text children under "Feedback" show the life and
 * refresh whenever it changes, including through CurrentLife, which UndoTracker sets on undo.
 */
using UnityEngine;

using UnityEngine.UI;

public class TimerBlock : BlockBehavior {

    private int _currentLife;
    private Text[] _counters;
    public int life = 5;

    public int CurrentLife {
        get { return _currentLife; }
        set { _currentLife = value; UpdateCounters(); }
    }

    protected override void Start() {

        base.Start();

        _currentLife = life;

        GetCounters();

    }

    protected internal override bool MoveBlock(Axis axis, int dir) {

        bool check = base.MoveBlock(axis, dir);

        // Life drops whenever dir is nonzero, whatever base.MoveBlock returned.
        if(dir != 0)
            OnMove();

        return check;

    }

    //triggers on a successful move
    private void OnMove() {

        _currentLife--;

        // Starting from 5, the sixth move takes life to -1 and hides the block; at 0 the block is
        // still visible.
        if(_currentLife < 0)
            gameObject.SetActive(false);

        UpdateCounters();

    }

    private void GetCounters() {

        Transform holder = transform.FindChild("Feedback");

        _counters = new Text[holder.childCount];

        for(int i = 0; i < _counters.Length; i++)
            _counters[i] = holder.GetChild(i).GetComponent<Text>();

        UpdateCounters();

    }

    private void UpdateCounters() {

        foreach(Text counter in _counters)
            counter.text = _currentLife.ToString();

    }

}
