/*
 * Resolves a contact between a stationary gimmick object at index num_gim and another object at
 * index num_obj by switching on the gimmick's id in the shared obj arrays. Most cases skip
 * contacts where the other object is invincible or in DASH state. They then deal light-hit damage
 * whose type depends on whether the other object's element is LIGHT_ELEMENT. Some cases also
 * switch the gimmick off or dispose of it. The savepoint case updates Garden-level save state, and
 * the heart case sets tempheart_get.
 */
namespace Gardener
{
    partial class Garden
    {
        void Action_gimmick_stand(int num_gim, int num_obj)
        {
            int id = obj.id[num_gim];

            switch(id)
            {
                // The goto makes NORMAL jewels share HARD's handling exactly.
                case (int)JEWEL.NORMAL:
                    goto case (int)JEWEL.HARD;
                case (int)JEWEL.HARD:
                    // The gimmick is switched off before the invincibility and dash check, so it
                    // is cleared even when no damage is dealt.
                    obj.function[num_gim] = false;
                    obj.func_num[num_gim] = -1;

                    if (obj.invinsible[num_obj] || obj.stat[num_obj] == (int)PLAYER_STAT.DASH) break;
                    // LIGHT_ELEMENT objects take NATRUAL damage. Other objects take EXTENSION
                    // damage, and a Boss also destroys the jewel.
                    if (obj.element[num_obj] == (int)ELEM.LIGHT_ELEMENT)
                    {
                        Action_damage_deal(num_obj, (int)DMG_TYPE.NATRUAL, HIT_TYPE.LIGHT);
                        break;
                    }
                    else
                    {
                        Action_damage_deal(num_obj, (int)DMG_TYPE.EXTENSION, HIT_TYPE.LIGHT);
                        if (obj.Boss[num_obj]) Action_object_dispose(num_gim);

                    }

                    break;

                // Unlike the jewels, the key never clears function or func_num, so it stays active
                // after a hit.
                case (int)GIMMICKE.NORMAL_KEY:
                    if (obj.invinsible[num_obj] || obj.stat[num_obj] == (int)PLAYER_STAT.DASH) break;
                    if (obj.element[num_obj] == (int)ELEM.LIGHT_ELEMENT)
                    {
                        Action_damage_deal(num_obj, (int)DMG_TYPE.NATRUAL, HIT_TYPE.LIGHT);
                        break;
                    }
                    else
                    {
                        Action_damage_deal(num_obj, (int)DMG_TYPE.IMPACT, HIT_TYPE.LIGHT);
                    }

                    break;

                // Only a LIGHT_ELEMENT contact collects the heart. It plays the sound, disposes of
                // the heart and sets tempheart_get. Any other contact only switches the heart off.
                case (int)GIMMICKE.NORMAL_HEART:
                    if (obj.element[num_obj] == (int)ELEM.LIGHT_ELEMENT)
                    {
                        Action_se_player("power_up.wav");
                        Action_object_dispose(num_gim);
                        tempheart_get = true;
                        obj.function[num_gim] = false;
                        obj.func_num[num_gim] = -1;

                    }
                    else
                    {
                        obj.function[num_gim] = false;
                        obj.func_num[num_gim] = -1;
                    }
                    break;

                case (int)GIMMICKE.ICE_CUBE:
                    if (obj.element[num_obj] == (int)ELEM.LIGHT_ELEMENT)
                    {
                        // Setting gimcnt to 1 marks the cube as pushed, which stops the other
                        // branch from switching it off.
                        obj.gimcnt[num_gim] = 1;
                        double direct_X = obj.x[num_obj] - obj.x[num_gim];
                        int cubescale = en_data.close_dir[obj.id[num_gim]];
                        Action_se_player("ice_cube.wav");
                        // The cube is pushed away from the toucher. For example, toucher x 120 and
                        // cube x 100 give direct_X 20, so the cube goes LEFT. With equal x, it
                        // copies the toucher's direction.
                        if (direct_X == 0)
                        {
                            obj.direct[num_gim] = obj.direct[num_obj];
                        }
                        else if (direct_X > 0)
                        {
                            obj.direct[num_gim] = (int)DIRECT.LEFT;
                        }
                        else
                        {
                            obj.direct[num_gim] = (int)DIRECT.RIGHT;
                        }
                    }
                    else
                    {
                        // A non-light contact switches the cube off only while it is not already
                        // pushed, that is, while gimcnt is 0.
                        if (obj.gimcnt[num_gim] == 0)
                        {
                            obj.function[num_gim] = false;
                            obj.func_num[num_gim] = -1;
                            obj.gimcnt[num_gim] = 0;
                        }
                    }
                    break;

                case (int)JEWEL.EXTENTION:
                    // This is the same invincibility and dash guard written in positive form. It
                    // differs from the jewels in dealing SPECIAL damage and never disposing of the
                    // gimmick.
                    if (!obj.invinsible[num_obj] && obj.stat[num_obj] != (int)PLAYER_STAT.DASH)
                    {
                        if (obj.element[num_obj] == (int)ELEM.LIGHT_ELEMENT)
                        {
                            Action_damage_deal(num_obj, (int)DMG_TYPE.NATRUAL, HIT_TYPE.LIGHT);
                            break;
                        }
                        else
                        {
                            Action_damage_deal(num_obj, (int)DMG_TYPE.SPECIAL, HIT_TYPE.LIGHT);
                        }
                    }
                    break;

                case (int)GIMMICKE.SAVEPOINT:
                    // Only a LIGHT_ELEMENT object can activate a savepoint, and touching the
                    // already active savepoint again does nothing.
                    if (!(obj.element[num_obj] == (int)ELEM.LIGHT_ELEMENT && save_object != num_gim)) break;

                    // A negative save_object means no savepoint is active yet. Otherwise the old
                    // one is reset before the new one takes over, so at most one stays lit.
                    if (this.save_object >= 0)
                    {
                        this.obj.gimcnt[save_object] = 0;
                        this.obj.handle[save_object] = 0;
                        this.obj.anima_grafixed[save_object] = false;
                        this.obj.function[save_object] = false;

                    }

                    // The saved coordinates are updated only when this savepoint is also
                    // phantom_obj.
                    if (this.phantom_obj == num_gim)
                    {
                        savepos_x = this.obj.x[num_gim];
                        savepos_y = this.obj.y[num_gim];
                    }

                    this.save_running = true;
                    this.save_object = num_gim;
                    this.obj.function[num_gim] = true;
                    Action_se_player("Savepoint.wav");
                    break;

                // Dwarfs behave like jewels, except that both element branches deal NATRUAL
                // damage.
                case (int)DWARFS.DWARF_NORMAL:
                    obj.function[num_gim] = false;
                    obj.func_num[num_gim] = -1;


                    if (obj.invinsible[num_obj] || obj.stat[num_obj] == (int)PLAYER_STAT.DASH) break;
                    if (obj.element[num_obj] == (int)ELEM.LIGHT_ELEMENT)
                    {
                        Action_damage_deal(num_obj, (int)DMG_TYPE.NATRUAL, HIT_TYPE.LIGHT);
                        break;
                    }
                    else
                    {
                        Action_damage_deal(num_obj, (int)DMG_TYPE.NATRUAL, HIT_TYPE.LIGHT);
                        if (obj.Boss[num_obj]) Action_object_dispose(num_gim);

                    }

                    break;
                case (int)WEAPON.MAGIC_STICK:
                    // The stick hits only while anima_grafixed is false. It deals one of two
                    // damage values chosen by element, then plays its effects and always disposes
                    // of itself.
                    if (!(!obj.anima_grafixed[num_gim] && !obj.invinsible[num_obj] && obj.stat[num_obj] != 9)) break;
                    if (obj.element[num_obj] == 1)
                    {
                        Action_damage_deal(num_obj, 1, 0);
                    }
                    else
                    {
                        Action_damage_deal(num_obj, 8, 0);
                    }
                    Action_star_particle(num_gim);
                    Action_se_player("iron_1.wav", 50.0);
                    Action_object_dispose(num_gim);
                    break;
                case (int)GIMMICKE.F_MS_BEAM:
                    // The beam never damages the object recorded as its parent.
                    if (!obj.invinsible[num_obj] && obj.stat[num_obj] != (int)PLAYER_STAT.DASH && obj.parent[num_gim] != num_obj)
                    {
                        if (obj.element[num_obj] == (int)ELEM.LIGHT_ELEMENT)
                        {
                            Action_damage_deal(num_obj, (int)DMG_TYPE.NATRUAL, HIT_TYPE.LIGHT);
                            break;
                        }
                        else
                        {
                            Action_damage_deal(num_obj, (int)DMG_TYPE.NATRUAL, HIT_TYPE.LIGHT);
                            if (obj.Boss[num_obj]) Action_object_dispose(num_gim);

                        }
                    }

                    break;
            }
        }
    }
}
