/*
 * Keeps a list of snapshots holding every block's position, plus life for timer blocks. One
 * snapshot is taken at Start and another each time RecordState is called after a counted move. The
 * first snapshot decides each slot's record type, and later snapshots clone the previous one slot
 * by slot, so _blocks must keep the same order. Undo applies the second-to-last snapshot and drops
 * the last one.
 */
using UnityEngine;
using System.Collections.Generic;

public class UndoTracker : MonoBehaviour {

	private GameObject[] _blocks;
	private List<BlockInfo[]> _gameStates;

	private void Start(){

        GetBlocks();

        _gameStates = new List<BlockInfo[]>();

		RecordState();

	}

	/// <summary>
	/// GetBlocks must have filled _blocks first; Start calls the two in that order.
	/// </summary>
	public void RecordState(){

		BlockInfo[] newState = new BlockInfo[_blocks.Length];

		for(int i = 0; i < _blocks.Length; i++){

			if(_gameStates.Count == 0){

                // Matched by its script, so a countdown block under any name keeps its life.
                if(_blocks[i].GetComponent<TimerBlock>() != null)
                    newState[i] = new TimerBlockInfo(_blocks[i]);
                else
				    newState[i] = new BlockInfo(_blocks[i]);

			}
			else{

				// UpdatedClone reads the block's current position and life again, so the new
				// snapshot shows the state after the move.
				newState[i] = _gameStates[_gameStates.Count - 1][i].UpdatedClone();

			}

		}

		_gameStates.Add(newState);

	}

	/// <summary>
	/// With snapshots A, B and C, Undo restores B and leaves A and B; with only one snapshot it
	/// does nothing.
	/// </summary>
	public void Undo(){

		//have to have at least two to match it to actually "undo"
		if(_gameStates.Count > 1){

			//go through the second to last situation
			foreach(BlockInfo block in _gameStates[_gameStates.Count - 2])
				block.ResetBlock();

			//then remove the current version from the list
			_gameStates.RemoveAt(_gameStates.Count - 1);

		}

	}

	private void GetBlocks(){

		GameObject[] blocks = GameObject.FindGameObjectsWithTag("Block");
        // Locked blocks go after the regular ones, so they are captured even though
        // SelectionManager only selects objects tagged "Block".
        GameObject[] lockedBlocks = GameObject.FindGameObjectsWithTag("Locked");

		_blocks = new GameObject[blocks.Length + lockedBlocks.Length];

		for(int i = 0; i < _blocks.Length; i++){

			if(i < blocks.Length)
				_blocks[i] = blocks[i];
			else
				_blocks[i] = lockedBlocks[i - blocks.Length];

		}

	}

	private class BlockInfo{

		protected GameObject _block;
		protected Vector3 _position;

		private BlockInfo(){}

		public BlockInfo(GameObject block){
			
			_block = block;
			_position = block.transform.position;

		}

		public virtual BlockInfo UpdatedClone(){

			return new BlockInfo(_block);

		}

		public virtual void ResetBlock(){

			_block.transform.position = _position;

		}


	}

    private class TimerBlockInfo : BlockInfo {

        private int _life;
        private TimerBlock _script;

        public TimerBlockInfo(GameObject block) : base(block) {

            _script = block.GetComponent<TimerBlock>();
            _life = _script.CurrentLife;

        }

        /// <summary>
        /// Reuses the script reference it already has, so a clone skips the component lookup.
        /// </summary>
        private TimerBlockInfo(GameObject block, TimerBlock script) : base(block) {

            _script = script;
            _life = _script.CurrentLife;

        }

        public override BlockInfo UpdatedClone() {

            return new TimerBlockInfo(_block, _script);

        }

        public override void ResetBlock() {

            // A block that was hidden after running out of life is reactivated before its position
            // and life are restored.
            if(!_block.activeInHierarchy)
                _block.SetActive(true);

            base.ResetBlock();

            _script.CurrentLife = _life;

        }

    }

}
