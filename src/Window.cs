/*
 * Slide-in and slide-out vertical motion for up to 256 pop-up windows, each with its own frame
 * counter. Id_search hands out a free slot, and Pop_up and Hide are called once per frame with
 * that id: first with _start true to reset the counter, then with _start false until they return
 * -1. The shared winpos_y keeps the last computed position for Position_y. Pop_up and Hide use the
 * same counter for a given id, so starting one resets the other's progress.
 */
using System;

namespace Gardener
{
    class Window
    {
        /// <summary>
        /// Off-screen y value; Pop_up starts from here and Hide moves toward it.
        /// </summary>
        const int window_y = 540;
        const int Window_max = 256;
        int[] counter = new int[Window_max];
        bool[] exist = new bool[Window_max];
        int winpos_y;

        /// <summary>
        /// レイヤーIDサーチ
        /// </summary>
        public int Id_search()
        {
            // Finds the first slot whose exist flag is false, marks it used and returns it. If all
            // 256 slots are taken, the loop ends with p equal to Window_max, which is not a valid
            // index for counter or exist.
            int p = 0;

            for (p = 0; p < Window_max; p++)
            {
                if (!exist[p])
                {
                    exist[p] = true;
                    break;
                }
            }
            return p;
        }

        /// <summary>
        /// 表示状態を取得
        /// </summary>
        public int Position_y
        {
            get
            {
                return winpos_y;
            }
            set
            {
                winpos_y = value;
            }
        }

        /// <summary>
        /// ウィンドウポップアップ
        /// </summary>
        public int Pop_up(int _end , int _position , bool _start , int _id)
        {
            // _position is the resting y and must be the same on every call, because each frame's
            // y is computed from it, not from the previous result.
            int point = _position;
            int end = _end;
            int i = _id;

            if (_start)
            {
                // Starting resets this id's counter and returns 540; the increment below makes the
                // next call use counter 1.
                counter[i] = 0;
                point = window_y;
            }
            else
            {
                // Eases from 540 toward _position along a cosine curve. With _position=100 and
                // end=10, counter 1 gives 100+440*0.988, about 534, and counter 5 gives
                // 100+440*0.707, about 411.
                point = (int)(_position + ((window_y - _position) * Math.Cos(((0.5 * Math.PI) * counter[i])/end)));
                // When counter reaches end, the method returns -1 instead of the final position,
                // and neither counter nor winpos_y is updated.
                if(counter[i] == end)
                {
                    return -1;
                }
            }
            counter[i]++;
            winpos_y = point;

            return point;
        }

        /// <summary>
        /// ウィンドウを隠す
        /// </summary>
        public int Hide(int _end , int _position , bool _start , int _id)
        {
            int point = _position;
            int end = _end;
            int i = _id;

            // Unlike Pop_up, the start call returns _position itself, so the window first appears
            // at its resting place.
            if (_start)
            {
                counter[i] = 0;
                point = _position;
            }
            else
            {
                // Moves from _position toward 540 along a sine curve. With _position=100 and
                // end=10, counter 5 gives about 411; at counter 10 the method returns -1.
                point = (int)(_position + ((window_y - _position) * Math.Sin(((0.5 * Math.PI) * counter[i]) / end)));
                if(counter[i] == end)
                {
                    return -1;
                }
            }
            counter[i]++;
            winpos_y = point;
            
            return point;
        }
    }
}
