/*
 * Draws the scene layers of the Garden class with DxLib: objects, enemies, tile layers, mask and
 * cover tiles, effects, hit boxes, the HUD, the timer and the counter box. Most drawers turn world
 * coordinates into screen ones by subtracting cam_x and cam_y, and they share the fields draw_x,
 * draw_y and divide_graf. The DxLib blend mode and brightness are global state, so each drawer
 * sets them before drawing and mostly puts them back afterwards. Action_replica_draw and
 * Action_recipeadd_draw also advance repanima_count and change gameplay state at fixed counts.
 * Action_counter_setup fills counter_type, cnt_gid and cnt_gtype, which Action_counter_draw reads.
 */
using System;
using DxLibDLL;

namespace Gardener
{
    partial class Garden
    {
        /// <summary>
        /// Draws object num with a sprite table picked by obj.element, then its speech bubble,
        /// front mask, emote and, in debug mode, its collision box. As side effects it writes
        /// draw_x, draw_y and divide_graf, rewrites obj.fase_x, and updates craft_menu[0] and
        /// craft_obj[0].
        /// </summary>
        private void Action_object_draw(int num) //オブジェクト描画処理
        {
            if (!(obj.exist[num])) { return; }
            // Only element 1 objects obey the draw flag; the other elements are drawn even when
            // draw is false.
            if (!(obj.draw[num]) && obj.element[num] == 1) { return; }
            int a = obj.g_id[num];
            int b = obj.id[num];
            int i = 0;
            int p = 0;
            int r;
            int s = 0;
            // divide_graf picks the frame, which is the second index of every handle table used
            // below.
            divide_graf = obj.handle[num];   //分割画像対応
            draw_x = (int)(obj.x[num]) - cam_x;
            draw_y = (int)(obj.y[num]) - cam_y;
            // s is passed as the DrawRotaGraph turn flag, so direct == 1 draws mirrored and any
            // other value draws unmirrored.
            if (obj.direct[num] == 1) { s = 1; }   //１は右向き
            obj.fase_x[num] = obj.fase_x[num] * (-obj.direct[num]);
            switch (obj.element[num])
            {
                case 1:
                case 2:
                    if (obj.dmg_count[num] >= 1) { DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 128); }//物体が被ダメージ時に半透明
                    DX.DrawRotaGraph(draw_x, draw_y, 1, obj.angle[num], pl_data.handle[a,divide_graf], 1, s);
                    // During the replica or recipe animation the current player is drawn a second
                    // time at full alpha with angle 0, on top of the first draw.
                    if ((replicate_anima || gainrecipe_anima) && num == current_player)   //プレイヤーがレプリカ使用時に再描画
                    {
                        DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);
                        DX.DrawRotaGraph(draw_x, draw_y, 1, 0, pl_data.handle[a, divide_graf], 1, s);
                    }
                    else if(obj.invinsible[num] && obj.dmg_count[num] == 0)   //あんていのおまもり
                    {
                        // An invincible, undamaged object gets an additive overlay at strength
                        // 128, and the mode then goes back to alpha 255.
                        DX.SetDrawBlendMode(DX.DX_BLENDMODE_ADD, 128);
                        DX.DrawRotaGraph(draw_x, draw_y, 1, 0, pl_data.handle[a, divide_graf], 1, s);
                        DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);
                    }
                    
                    // Each element 1 or 2 object drawn writes craft_menu[0], so the last such
                    // object drawn in a frame decides its value.
                    if (obj.crafting[num]) { craft_menu[0] = true; craft_obj[0] = num; }
                    else { craft_menu[0] = false; }
                    if (obj.stat[num] == 35)
                    {
                        // think_fade runs from 0 to 16 over alpha 0 to 255. For example, 8 gives
                        // 127.5, which truncates to 127.
                        double p_b = 255 * (double)(obj.think_fade[num]) / 16.0;
                        p = (int)(p_b);
                        DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, p);
                        int mt_id = recipe_table[craft_cursor];
                        DX.DrawRotaGraph(draw_x, draw_y - 80, 1.0, 0, system.think, 1, s);       //思考バルーン
                        // The balloon icon is frame 0 of the gm_data sprite named by toybox_table
                        // at toybox_num.
                        r = toybox_table[toybox_num];
                        DX.DrawRotaGraph(draw_x, draw_y - 80, 1.0, 0, gm_data.handle[r, 0], 1, s);
                        DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);
                    }
                    break;
                case 4: //アイテム
                case 6: //力
                    // Element 4 takes its image from gm_data and element 6 from mt_data, both
                    // indexed by obj.id.
                    int mtgm_id = obj.id[num];
                    r = 0;
                    if (obj.element[num] == 4) { r = gm_data.handle[mtgm_id, divide_graf]; }   //分割画像対応
                    if (obj.element[num] == 6) { r = mt_data.handle[mtgm_id, divide_graf]; }
                    // The offset is half the frame size minus the center point, and it is always
                    // read from gm_data with obj.id. For example, div_x 64 and center_x 24 give i
                    // = 8, so the sprite is drawn 8 px to the right of the object.
                    i = gm_data.div_x[b] / 2 - gm_data.center_x[b];
                    p = gm_data.div_y[b] / 2 - gm_data.center_y[b];
                    // While the current player's stat is 30, the phantom fades in at alpha
                    // move_count*8-64. For example, move_count 16 gives 64 and move_count 40 gives
                    // 256.
                    if (num == phantom_obj && obj.stat[current_player] == 30) { DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, obj.move_count[current_player] * 8 - 64); }
                    if(num == phantom_obj && obj.stat[current_player] != 30) { DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 192); }
                    if (num == pre_phantom_obj) { DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 192); }
                    if (num != phantom_obj) { if(b == 56 || b == 57) { DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 192); } } //予知出力

                    DX.DrawRotaGraph(draw_x + i, draw_y + p, 1, obj.angle[num], r, 1, s);

                    // A positive blender adds a second, additive pass at strength blend_pal.
                    if (obj.blender[num] >= 1)
                    {
                        DX.SetDrawBlendMode(DX.DX_BLENDMODE_ADD, obj.blend_pal[num]);
                        DX.DrawRotaGraph(draw_x + i, draw_y + p, 1, obj.angle[num], r, 1, s);
                        DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);
                    }
                    if (num == phantom_obj || num == pre_phantom_obj) { DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255); }
                    if (num != phantom_obj) { if (b == 56 || b == 57) { DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255); } }
                    break;
                // A gimmick uses pl_data by default; gtype 4 switches to gm_data and gtype 6 to
                // mt_data. When no_grafic is set, nothing but the later extras is drawn.
                case 5: //ギミック
                    if (obj.dmg_count[num] >= 1) { DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 128); }//物体が被ダメージ時に半透明
                    if (!obj.no_grafic[num])
                    {
                        a = obj.g_id[num];
                        r = pl_data.handle[a, divide_graf];   //分割描画対応
                        if (obj.gtype[num] == 4) { r = gm_data.handle[a, divide_graf]; }
                        if (obj.gtype[num] == 6) { r = mt_data.handle[a, divide_graf]; }
                        DX.DrawRotaGraph(draw_x, draw_y, 1, obj.angle[num], r, 1, s);
                        if (replicate_anima && num == current_player)   //プレイヤーがレプリカ使用時に再描画
                        {
                            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);
                            DX.DrawRotaGraph(draw_x, draw_y, 1, 0, pl_data.handle[a, divide_graf], 1, s);
                        }
                        else if(obj.invinsible[num] && obj.dmg_count[num] == 0)   //あんていのおまもり
                        {
                            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ADD, 128);
                            DX.DrawRotaGraph(draw_x, draw_y, 1, 0, r, 1, s);
                            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);
                        }
                    }
                    break;
            }
            
            // The bubble sits col_y/2 + 16 px above the center. For example, col_y 64 puts it 48
            // px up.
            if(obj.fukidashi[num] >= 1 && obj.fukidashi_pop[num])   //ふきだしメニューの描画
            {
                DX.DrawRotaGraph(draw_x, draw_y - (int)((obj.col_y[num] / 2 + 16.0)), 1, 0, system.fukidashi[obj.fuki_graf[num]], 1, s);
            }
            if (obj.fase[num])   //マスク（前景）描画
            {
                if (obj.dmg_count[num] >= 1) { DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 128); }//物体が被ダメージ時に半透明
                DX.DrawRotaGraph(draw_x + obj.fase_x[num], draw_y + obj.fase_y[num], 1, obj.angle[num], pl_data.fase_handle[a, obj.f_handle[num]], 1, s);
            }
            // The emote is moved col_x/4 against the facing direction and raised by three quarters
            // of col_y. For example, with col_x 32, col_y 64 and direct 1, it sits 8 px left and
            // 48 px up.
            if(obj.fase_type[num] >= 1)  //エモート表示系の描画
            {
                DX.DrawRotaGraph(draw_x - (int)(obj.col_x[num] / 4) * obj.direct[num], draw_y - (int)(obj.col_y[num] * 3 / 4), 1, 0, system.emote[obj.emohandle[num]], 1, s);
            }
            // The mode is restored only for damaged objects; the other paths have already reset
            // the alpha changes they made.
            if (obj.dmg_count[num] >= 1) { DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 256); }//被ダメージ時のブレンドを戻す
            // The debug box is colored by element: cyan for 1, blue for 2 and green for 4. Any
            // other element gets color 0.
            if (debug)
            {
                DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 96);
                uint col = 0;
                if (obj.element[num] == 1) { col = DX.GetColor(0, 255, 255); }
                if (obj.element[num] == 2) { col = DX.GetColor(0, 0, 255); }
                if (obj.element[num] == 4) { col = DX.GetColor(0, 255, 0); }
                DX.DrawBox(draw_x - (int)obj.col_x[num] / 2, draw_y - (int)obj.col_y[num] / 2, draw_x + (int)obj.col_x[num] / 2, draw_y + (int)obj.col_y[num] / 2, col, DX.TRUE);
                DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 256);
            }
        }
        /// <summary>
        /// Draws enemy num from en_data, by obj.id and frame, with no rotation. It also writes the
        /// shared draw_x, draw_y and divide_graf and rewrites obj.fase_x in the same way as
        /// Action_object_draw.
        /// </summary>
        private void Action_enemy_draw(int num) //敵描画
        {
            if (!(obj.exist[num])) { return; }
            divide_graf = obj.handle[num];   //分割画像対応
            draw_x = (int)(obj.x[num]) - cam_x;
            draw_y = (int)(obj.y[num]) - cam_y;
            int z = 0;
            if (obj.direct[num] == 1) { z = 1; }   //１は右向き
            obj.fase_x[num] = obj.fase_x[num] * (-obj.direct[num]);
            DX.DrawRotaGraph(draw_x, draw_y, 1, 0, en_data.handle[obj.id[num],divide_graf], 1, z);
            if (debug)
            {
                DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 96);
                DX.DrawBox(draw_x - (int)obj.col_x[num] / 2, draw_y - (int)obj.col_y[num] / 2, draw_x + (int)obj.col_x[num] / 2, draw_y + (int)obj.col_y[num] / 2, DX.GetColor(0, 255, 255), DX.TRUE);
                DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 256);
            }
        }
        /// <summary>
        /// Draws every tile layer except Cover and Mask, only over the tiles around the camera, and
        /// then the water overlay. Locals named draw_x and draw_y hide the shared fields here.
        /// </summary>
        private void Action_stage_draw()  //ステージ描画処理
        {
            int a, b, i;
            int d = st_data.stage_chip_id[0];
            int x = 0;
            int s = 0;  //レイヤごと描画形式判定
            int draw_x, draw_y;
            // A first tileset id of 5 stops all stage drawing, including the water overlay.
            if (d == 5) { return; }    //タイルセットファイルが認識されてなければ返して終了
            // The visible window starts one tile before the camera. For example, cam_x 100 with
            // sc_chip 32 gives 100/32 - 1 = 2, and the loops then cover pl_wd+5 columns and
            // pl_hi+4 rows.
            int hashi_x = cam_x / sc_chip - 1;   //カメラ座標からマップタイル番号を割り算で算出しスクロール軽減
            int hashi_y = cam_y / sc_chip - 1;
            // x_pic and y_pic give the tile under the player, moved down by a quarter of col_y.
            // They are used only for the debug highlight.
            int x_local = (int)(obj.x[current_player] + 16.0);
            int y_local = (int)(obj.y[current_player] + 16.0 + obj.col_y[current_player] / 4);
            int x_pic = x_local / sc_chip;
            int y_pic = y_local / sc_chip;
            // anichip_count cycles from 0 to 39, so this gives frames 0 to 3, each lasting 10
            // counts. They are added to tile ids on the "Anima" layer.
            int wait_peeper = anichip_count / 10;
            for (int l = 0; l < layer_max; l++)  //レイヤごとの描画と判定
            {
                for (a = hashi_x; a < hashi_x + pl_wd + 5; a++)  //横
                {
                    for (b = hashi_y; b < hashi_y + pl_hi + 4; b++)   //縦
                    {
                        // Cover and Mask layers are drawn later by Action_mask_draw, over the
                        // objects. Null layer names are skipped.
                        if ((st_data.layer_name[l] != null) && st_data.layer_name[l] != "Cover" && (st_data.layer_name[l] != "Mask")) //レイヤ描画関係
                        {
                            // Tiles outside the range 0 to size_max-1 are skipped before
                            // stage_chip is indexed.
                            if (a >= 0 && b >= 0 && a <= size_max - 1 && b <= size_max - 1)  //配列の初期値設定が分からないので便宜上ここでも最低値を設定
                            {
                                if (stage_chip[l, a, b] != 0)   //カメラに映ってる分だけ描画
                                {
                                    draw_x = a * sc_chip - cam_x;
                                    draw_y = b * sc_chip - cam_y;
                                    // Stage_tile_identified gives the tileset slot for a global
                                    // tile id. Subtracting that slot's first gid gives the local
                                    // index; for example, gid 37 with firstgid 33 gives i = 4.
                                    x = st_data.Stage_tile_identified(stage_chip[l, a, b]);
                                    d = st_data.stage_chip_id[x];
                                    if (st_data.layer_name[l] == "Anima")
                                    {
                                        i = stage_chip[l, a, b] - st_data.tile_firstgid[x] + wait_peeper;
                                    }
                                    else
                                    {
                                        i = stage_chip[l, a, b] - st_data.tile_firstgid[x];    //第一GID差を求めてマップチップ配列番号へ調整
                                    }
                                    // The collision option table is indexed one past the mapchip
                                    // index.
                                    s = st_data.collide_option[d, i + 1];
                                    // Tiles whose option is 8, 27 or 43 are never drawn.
                                    if (s == 8 || s == 27 || s == 43) { continue; }  //軌道描画タイルは描画しない
                                    // Options 30 and 31 are hidden unless the player is carrying
                                    // an object whose id is 15.
                                    if(obj.take_id[current_player] == -1)   //岩引っかかり判定、持ってなくてバーなら通過
                                    {
                                        if (s == 30) { continue; }
                                        if (s == 31) { continue; }
                                    }
                                    else
                                    {
                                        if (obj.id[obj.take_id[current_player]] != 15 && (s == 30 || s == 31)) { continue; }   //予知した時のタイル通過なども
                                    }
                                    // Option 7 tiles are drawn at half alpha.
                                    if (s == 7) { DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 128); }   //岩使用時にタイルが光る
                                    DX.DrawRotaGraph(draw_x, draw_y, 1, 0, graf_data.mapchip[d, i], 1, 0);
                                    if (s == 7) { DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 256); }
                                    if (debug)
                                    {
                                        DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 96);
                                        // The debug highlight marks the player's column at row
                                        // y_pic and row y_pic+1.
                                        if (x_pic == a)
                                        {
                                            if (y_pic == b || y_pic == b-1)
                                            {
                                                DX.DrawBox(draw_x - (int)(sc_chip / 2), draw_y - (int)(sc_chip / 2), draw_x + (int)(sc_chip / 2), draw_y + (int)(sc_chip / 2), DX.GetColor(255, 0, 255), DX.TRUE);
                                            }
                                        }
                                        DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 256);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            //水面描画は最前面に全体光描画する関係で高速化しにくいのを承知で直書きでレイヤに関係なく描画
            if (water_exist)
            {
                DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 128);
                // The water image is centered horizontally and drawn at 240 + water_line_y in
                // world space, over all layers.
                DX.DrawRotaGraph(proj_width / 2, 240 + (int)(water_line_y) - cam_y, 1, 0, system.inwater, 1, 0);
                DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 256);
            }
        }
        /// <summary>
        /// Draws the Mask layer tiles at alpha mask_pal, and then the Cover layer tiles at full
        /// alpha, from mask_layer and cover_layer over the visible window.
        /// </summary>
        private void Action_mask_draw()
        {
            int j;
            int cam_local_x = cam_x / sc_chip - 1;
            int cam_local_y = cam_y / sc_chip - 1;
            int a, b, c, cam_x_local, cam_y_local;
            for (j = 0; j < layer_max; j++)
            {
                if (st_data.layer_name[j] == "Mask") { break; }
            }
            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, (int)mask_pal);
            for (a = cam_local_x; a < cam_local_x + pl_wd + 4; a++)  //横
            {
                for (b = cam_local_y; b < cam_local_y + pl_hi + 4; b++)   //縦
                {
                    // Only the lower bounds are checked before mask_layer is indexed.
                    if (a >= 0 && b >= 0 && mask_layer[a, b] != 0)  //配列の初期値設定が分からないので便宜上ここでも最低値を設定
                    {
                        cam_x_local = a * sc_chip - cam_x;
                        cam_y_local = b * sc_chip - cam_y;
                        c = st_data.Stage_tile_identified(mask_layer[a, b]);
                        int id = st_data.stage_chip_id[c];
                        // The local tile index is found the same way as in Action_stage_draw.
                        int i = mask_layer[a, b] - st_data.tile_firstgid[c];    //第一GID差を求めてマップチップ配列番号へ調整
                        DX.DrawRotaGraph(cam_x_local, cam_y_local, 1, 0, graf_data.mapchip[id, i], 1, 0);
                    }
                }
            }
            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);
            for (j = 0; j < layer_max; j++)
            {
                if (st_data.layer_name[j] == "Cover") { break; }
            }
            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);
            // The cover loop spans pl_wd+3 columns, while the mask loop spans pl_wd+4.
            for (a = cam_local_x; a < cam_local_x + pl_wd + 3; a++)  //横
            {
                for (b = cam_local_y; b < cam_local_y + pl_hi + 4; b++)   //縦
                {
                    if (a >= 0 && b >= 0 && cover_layer[a, b] != 0)  //配列の初期値設定が分からないので便宜上ここでも最低値を設定
                    {
                        int a_pos = a * sc_chip - cam_x;
                        cam_y_local = b * sc_chip - cam_y;
                        c = st_data.Stage_tile_identified(cover_layer[a, b]);
                        int id = st_data.stage_chip_id[c];
                        int i = cover_layer[a, b] - st_data.tile_firstgid[c];    //第一GID差を求めてマップチップ配列番号へ調整
                        DX.DrawRotaGraph(a_pos, cam_y_local, 1, 0, graf_data.mapchip[id, i], 1, 0);
                    }
                }
            }
        }
        /// <summary>
        /// Draws a ring of recipe icons, 80 px around a thought balloon above object num. It then
        /// passes the recipe under the cursor to Action_material_quest.
        /// </summary>
        private void Action_CraftingMenu_draw(int num)   //クラフティング時メニュー描画
        {
            draw_x = (int)(obj.x[num]) - cam_x;
            draw_y = (int)(obj.y[num]) - cam_y;
            int z = 0;
            if (obj.direct[num] == 1) { z = 1; }   //１は右向き
            double p_b = 255 * (double)(obj.think_fade[num]) / 30;
            int p = (int)(p_b);
            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, p);
            int mt_id = recipe_table[craft_cursor];
            int r_id = replicate_id[(int)repslot];
            int count = recipe_num;
            int num_local = 0;
            int r = 0;
            int i = 80;   //モードレス半径
            double a, b, rad, rot;
            int ab = 1;
            // A filled replica slot adds one more icon, and index recipe_num stands for that slot.
            if (r_id != -1) { count++; }
            DX.DrawRotaGraph(draw_x, draw_y - i, 1.0, 0, system.think, 1, z);       //思考泡
            // The balloon fades, but the icons are drawn at full alpha.
            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);   //アイコン半透明回避
            for (int at = 0; at < count; at++)  //各レシピの資格表示
            {
                // circle_move gives the rotation in fifteenths of one slot's angle, 2π/count.
                rot = Math.PI * 2 / count * (double)(obj.circle_move[num]) / 15;   //レシピ角度調整値(回転オフセット)
                // Slot 0 starts at the top, at angle -π/2. For example, with count 4 and no
                // rotation, slot 0 sits at (0,-80) and slot 1 at (80,0).
                rad = Math.PI * 2 * at / count - Math.PI / 2-(rot);    //アイコンの現角度配置計算
                a = (double)(i) * Math.Cos((double)(rad));             //底辺座標配置計算
                b = (double)(i) * Math.Sin((double)(rad));             //高さ座標配置計算
                // While the ring turns right, each slot shows the recipe before it (ab = -1). With
                // no movement, ab is 0.
                if (obj.circle_right[num]) { ab = -1; }  //ループオフセット処理
                if (!(obj.circle_right[num])) { ab = 0; }
                if (obj.circle_move[num] == 0) { ab = 0; }
                num_local = craft_cursor + at + ab;
                // A single add or subtract brings the index back into the range 0 to count-1. For
                // example, cursor 3, slot 1, count 4 and ab 0 gives 4, which wraps to 0.
                if (num_local >= count) { num_local = num_local - count; }
                if (num_local <= -1) { num_local = num_local + count; }
                mt_id = recipe_table[num_local];   //隠しレシピ表示
                if (num_local == recipe_num && replicate_id[(int)repslot] != -1)  //レシピ描画分岐
                {
                    r = replicate_id[(int)repslot];
                    DX.DrawRotaGraph(draw_x + (int)a, draw_y + (int)b, 1, 0, gm_data.handle[r, 0], 1, z);
                }
                else
                {
                    // Craft type 4 shows a gm_data icon and type 6 an mt_data icon. Any other type
                    // draws nothing in that slot.
                    if (mt_data.craft_type[mt_id] == 4)
                    {
                        r = mt_data.craft_id[mt_id];
                        DX.DrawRotaGraph(draw_x + (int)a, draw_y + (int)b, 1, 0, gm_data.handle[r, 0], 1, z);
                    }
                    if (mt_data.craft_type[mt_id] == 6)
                    {
                        r = mt_data.craft_id[mt_id];
                        DX.DrawRotaGraph(draw_x + (int)a, draw_y + (int)b, 1, 0, mt_data.handle[r, 0], 1, z);
                    }
                }
            }
            Action_material_quest(recipe_table[craft_cursor]);   //カーソル合わせたレシピの情報参照先参照
        }
        /// <summary>
        /// Advances the tile-animation counter by one on each call and wraps it from 40 back to 0.
        /// Action_stage_draw reads it.
        /// </summary>
        private void Action_stAnima_draw()  //タイルアニメ用カウンタ
        {
            anichip_count += 1;
            if (anichip_count >= 40) { anichip_count = 0; }
        }
        /// <summary>
        /// Draws the illustration of object num, centered above it, raised by half the image height
        /// plus 64. For example, an image 200 px tall is centered 164 px above the object. It fades
        /// in as illust_cnt goes up to 30.
        /// </summary>
        private void Action_illust_draw(int num)   //イラスト描画処理
        {
            int picx, picy;
            DX.GetGraphSize(obj.illust[num], out picx, out picy);
            int picx_draw = (int)(obj.x[num]) - cam_x;
            int picy_draw = (int)(obj.y[num]) - cam_y - (picy / 2 + 64);
            double p_b = 255 * (double)(obj.illust_cnt[num]) / 30;
            int p = (int)(p_b);
            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, p);
            DX.DrawRotaGraph(picx_draw, picy_draw, 1.0, 0, obj.illust[num], DX.TRUE);
            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);
        }
        /// <summary>
        /// Draws effect num: an object sprite, a stretched laser, or an effect frame rotated about
        /// its center point. The brightness is restored at the end, but the blend mode set here
        /// stays in effect for whatever is drawn next.
        /// </summary>
        private void Action_effect_draw(int num)   //エフェクト描画
        {
            if (!(ef.exist[num])) { return; }   //存在してないなら描画せず
            int graf = ef.anima_id[num];
            // Object effects take their image id from g_id and set the shared divide_graf before
            // the -1 check.
            if (ef.object_ef[num]) { graf = ef.g_id[num]; divide_graf = ef.handle[num]; }    //分割画像対応
            if (graf == -1) { return; }     //描画タイプを持っていないなら返して終了
            int k = ef.id[num];             //エフェクト番号（分割画像対応）
            int b, c;
            int x, y, x1, y2;
            int flp_f = 0;       //左右反転判定用
            double gain = ef.extend[num];           //拡大倍率
            double rot = ef.angle[num];
            int c_x = ef_data.center_x[k], c_y = ef_data.center_y[k];
            b = (int)(ef.x[num]) - cam_x;
            c = (int)(ef.y[num]) - cam_y;

            if (ef.direct[num] == -1) { flp_f = 0; }    //画像の左右反転
            // Mirroring also mirrors the center point. For example, div_x 64 and center_x 10 give
            // 54. Directions other than -1 and 1 leave the image unmirrored with the original
            // center.
            if (ef.direct[num] == 1) { flp_f = 1; c_x = ef_data.div_x[k] - c_x; }

            // Blender 0 means alpha blending; any other value is passed to DxLib as the blend mode
            // itself.
            if (ef.blender[num] == 0) { DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, ef.blend_pal[num]); }    //ブレンド属性
            else { DX.SetDrawBlendMode(ef.blender[num], ef.blend_pal[num]); }
            if (ef.bright_r[num] + ef.bright_g[num] + ef.bright_b[num] < 765)   //明度変更
            {
                DX.SetDrawBright(ef.bright_r[num], ef.bright_g[num], ef.bright_b[num]);
            }
            if (ef.object_ef[num])  //オブジェクトエフェクトならオブジェクトグラフィックに切り替える
            {
                switch (ef.element[num])
                {
                    case 1:
                    case 2:
                        DX.DrawRotaGraph(b, c, gain, rot, pl_data.handle[graf, divide_graf], 1, flp_f);
                        break;
                    case 4:
                        DX.DrawRotaGraph(b, c, gain, rot, gm_data.handle[graf, divide_graf], 1, flp_f);
                        break;
                    case 6:
                        DX.DrawRotaGraph(b, c, gain, rot, mt_data.handle[graf, divide_graf], 1, flp_f);
                        break;
                }
            }
            else if (ef.bullet_type[num] == "laser_v" || ef.bullet_type[num] == "laser_h")  //横縦レーザー描画処理
            {
                // A vertical laser is width px wide, centered on x, and runs height px down from
                // y. For example, width 20 spans b-10 to b+10.
                if (ef.bullet_type[num] == "laser_v")
                {
                    x = b - (int)(ef.width[num] * 0.5); x1 = b + (int)(ef.width[num] * 0.5); y = c;
                    y2 = c + (int)(ef.height[num]);
                    DX.DrawModiGraph(x, y, x1, y, x1, y2, x, y2, ef_data.effect[k, graf], 1);
                }
                else
                {
                    // A horizontal laser runs width px to the right from x and is height px tall,
                    // centered on y.
                    x1 = b + (int)(ef.width[num]); y = c - (int)(ef.height[num] * 0.5);
                    y2 = c + (int)(ef.height[num] * 0.5);
                    DX.DrawModiGraph(b, y, b, y2, x1, y2, x1, y, ef_data.effect[k, graf], 1);
                }
            }
            else
            {
                DX.DrawRotaGraph2(b, c, c_x, c_y, gain, rot, ef_data.effect[k, graf], 1, flp_f);
            }
            if (ef.bright_r[num] + ef.bright_g[num] + ef.bright_b[num] < 765)
            {
                DX.SetDrawBright(255, 255, 255);
            }
        }


        /// <summary>
        /// Draws the dead line as ten copies of its image, 2 px apart, starting 10 px left of
        /// dead_line_x. They use multiply blending at 96 and are centered vertically on the screen.
        /// </summary>
        private void Action_deadline_draw()   //デッドライン描画
        {
            if(!dead_line_exist) { return; }
            int dl_x = (int)dead_line_x - cam_x-10;
            DX.SetDrawBlendMode(DX.DX_BLENDMODE_MULA, 96);
            for(int l=0;l<20;l+=2) { DX.DrawRotaGraph(dl_x+l, proj_height / 2, 1, 0, system.deadline, 1); }
            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);
        }
        /// <summary>
        /// Runs one frame of the replica animation. It dims the screen, draws the player's effects,
        /// the phantom and the player, then advances repanima_count. At count 1 it starts the zoom,
        /// at 20 it creates the phantom, and at 60 it ends the animation and hands the phantom its
        /// normal physics.
        /// </summary>
        private void Action_replica_draw()   //レプリカ描画
        {
            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 128);
            DX.DrawBox(0, 0, proj_width, window_y, DX.GetColor(0, 0, 0), DX.TRUE);
            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);
            int i = current_player;
            int pl_num;
            int k;
            for (k = 0; k < 8; k++)
            {
                // child_ef holds eight effect slots per object, and -1 marks an empty slot.
                pl_num = obj.child_ef[i, k];
                if (pl_num != -1) { Action_effect_draw(pl_num); }
            }
            // The phantom is drawn only after it exists, from count 21 onward, because it is
            // created at count 20.
            if(repanima_count >= 21 && phantom_obj != -1) { Action_object_draw(phantom_obj); }
            Action_object_draw(i);
            repanima_count++;
            // The count is incremented first, so the zoom starts only if repanima_count was 0 when
            // the animation began.
            if(repanima_count == 1)    //レプリカソースズーム演出
            {
                Action_playercentering_zoom();
                Action_screenzoom("straight", zoom_x, zoom_y, zoom_enx, zoom_eny, 2.0, 20);
            }
            if(repanima_count == 20)
            {
                // With an empty replica slot, the animation ends at count 20: the player's stat,
                // movement, invincibility and gravity are reset, and the zoom is set to leave.
                if (replicate_id[(int)repslot] == -1)   //レプリカ空なら戻る
                {
                    replicate_anima = false;
                    control_stop = false;
                    obj.stat[i] = 0;
                    obj.move_count[i] = 0;
                    obj.invinsible[i] = false;
                    obj.gravity[i] = true;
                    zoom_type = "strout";
                    return;
                }
                // The copied gimmick is placed 48 px above the player, sized by its gm_data
                // collision box. While it hangs there it has no gravity, takes no damage and
                // ignores collisions.
                int phantom_obj_local = Action_gimmick_set(replicate_id[(int)repslot], obj.x[i], obj.y[i] - 48, gm_data.col_x[replicate_id[(int)repslot]], gm_data.col_y[replicate_id[(int)repslot]]);
                phantom_obj = phantom_obj_local;
                obj.gravity[phantom_obj] = false;
                obj.invinsible[phantom_obj] = true;
                obj.direct[phantom_obj] = obj.direct[i];
                // Id 50 always faces -1, whatever the player's direction.
                if(replicate_id[(int)repslot] == 50) { obj.direct[phantom_obj] = -1; }   //通路だけ向きずらし
                obj.collide[phantom_obj] = false;   //オブジェクトなどの判定を放棄
            }
            if(repanima_count == 60)
            {
                replicate_anima = false;
                object_stop = false;
                control_stop = false;
                zoom_type = "strout";
                obj.stat[i] = 0;
                obj.move_count[i] = 0;
                obj.invinsible[i] = false;
                obj.gravity[i] = true;
                if (replicate_id[(int)repslot] == -1) { return; }
                if (phantom_obj == -1) { return; }
                // At count 60 the phantom's gravity and unbreakable flag come from its gm_data
                // entry.
                obj.gravity[phantom_obj] = gm_data.gravity[obj.id[phantom_obj]];
                obj.invinsible[phantom_obj] = gm_data.unbreakable[obj.id[phantom_obj]];
                if (gm_data.copytake[obj.id[phantom_obj]])   //複製した物体がプレイヤーを持ち上げるタイプの時の条件判定
                {
                    // The phantom is attached only if the player holds nothing or already holds
                    // this phantom. Attaching sets take_id and carried both ways, stops the
                    // phantom's motion and puts the player in stat 22.
                    if(obj.take_id[i] == -1 || obj.take_id[i] == phantom_obj)  //空中に複数プレイヤーに対して処理掛かるのを防ぐ
                    {
                        obj.take_id[i] = phantom_obj;
                        obj.carried[phantom_obj] = i;
                        obj.gravity[phantom_obj] = false;
                        obj.vx[phantom_obj] = 0;
                        obj.vy[phantom_obj] = 0;
                        obj.stat[i] = 22;    //持ち上げられ状態
                        obj.move_count[i] = 0;
                        if (gm_data.holdrun[obj.id[phantom_obj]]) { obj.function[phantom_obj] = true; }  //もっていっちゃえフラグ立て処理
                        Action_se_player("swing.wav");
                    }
                }
            }
        }
        /// <summary>
        /// Runs one frame of the recipe-gain animation. It has the same overlay, effect loop and
        /// zoom as Action_replica_draw, also draws object evread_id, and at count 60 clears
        /// gainrecipe_anima and resets the player.
        /// </summary>
        private void Action_recipeadd_draw()   //レシピ増加演出
        {
            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 128);
            DX.DrawBox(0, 0, proj_width, window_y, DX.GetColor(0, 0, 0), DX.TRUE);
            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);
            int i = current_player;
            int pl_num;
            int k;
            for (k = 0; k < 8; k++)
            {
                pl_num = obj.child_ef[i, k];
                if(pl_num != -1) { Action_effect_draw(pl_num); }
            }
            Action_object_draw(evread_id);
            Action_object_draw(i);
            repanima_count++;
            if(repanima_count == 1)    //加算演出時にカメラ固定、プレイヤーのズーム演出
            {
                Action_playercentering_zoom();
                Action_screenzoom("straight", zoom_x, zoom_y, zoom_enx, zoom_eny, 2.0, 20);
            }
            if(repanima_count == 60)
            {
                gainrecipe_anima = false;
                object_stop = false;
                control_stop = false;
                zoom_type = "strout";
                obj.stat[i] = 0;
                obj.move_count[i] = 0;
                obj.invinsible[i] = false;
                obj.gravity[i] = true;
            }
        }
        /// <summary>
        /// Draws hit box num as a translucent magenta rectangle of size col_x by col_y, centered on
        /// its position.
        /// </summary>
        private void Action_hit_draw(int num)  //当たり判定描画処理
        {
            if (!(hit.exist[num])) { return; }   //存在してないなら描画せず
            double x = hit.x[num]; double y = hit.y[num];
            int draw_x = 0, draw_y = 0;
            draw_x = (int)x - cam_x;
            draw_y = (int)y - cam_y;
            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 128);
            DX.DrawBox(draw_x - (int)hit.col_x[num] / 2, draw_y - (int)hit.col_y[num] / 2, draw_x + (int)hit.col_x[num] / 2, draw_y + (int)hit.col_y[num] / 2, DX.GetColor(255, 0, 255), DX.TRUE);
            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);
        }
        /// <summary>
        /// Draws the HUD: the player's HP frame and pips, an extra heart, material counts, money
        /// and, in a boss room, the boss health.
        /// </summary>
        private void Action_interfase_draw()  //インターフェース描画
        {
            int i = obj.id[current_player];
            if (!life_hide)
            {
                DX.DrawRotaGraph(160, 432, 1, 0, system.hp_bar[i], 1, 0);
                // Pips are 32 px apart and end at x = 192. For example, Player_hp 5 puts them at
                // 64 to 192. Pips at or beyond the current hp use frame 1.
                for (int col = 0; col < Player_hp; col++)
                {
                    int dead = 0;
                    if (col >= obj.hp[current_player]) { dead = 1; }
                    DX.DrawRotaGraph(224 - Player_hp * 32 + col * 32, 432, 1, 0, system.hp_memori[i, dead], 1, 0);
                }
                if (gimheart_get || tempheart_get) { DX.DrawRotaGraph(328, 432, 1, 0, gm_data.handle[18, 0], 1, 1); }    //ギミハート描画
            }
            
            int crafting_x = Copyicon_x;
            int word_y = Fontsize;
            string result = "";
            // Materials 5 to 10 with a nonzero count are laid out leftward from Copyicon_x in 48
            // px steps. When playchara_id is not 1, only 8 and 9 are shown.
            for (int k=5; k<11;k++)
            {
                if (mat.material_num[k] >= 1)
                {
                    if (playchara_id == 1 || k == 8 || k == 9)   //表示条件
                    {
                        DX.DrawRotaGraph(crafting_x, word_y, 1, 0, mt_data.handle[k, 0], 1, 0);
                        result = "x" + Convert.ToString(mat.material_num[k]);
                        Draw_string(result, crafting_x, word_y, result.Length, true);
                        crafting_x -= 48;
                    }
                }
            }
            int money_x = 272;
            int money_y = 432;
            DX.DrawRotaGraph(money_x, money_y, 1, 0, mt_data.handle[1, 0], 1, 0);
            result = "x" + Convert.ToString(Money);
            Draw_string(result, money_x, money_y, result.Length, true);

            if (boss_room)   //ボス部屋にいたらボスのインターフェース
            {
                // Boss id 30 gets one rainbow pip per point of max hp, 32 px apart and ending at x
                // = 758. A remaining pip uses frame waku+1, and a lost one uses frame 0.
                if (obj.id[boss_num] == 30)   //ラストボス
                {
                    int waku;
                    DX.DrawRotaGraph(694, 48, 1, 0, system.hp_bar[4], 1, 0);
                    for (waku = 0; waku < en_data.hp[obj.id[boss_num]]; waku++)
                    {
                        int dead_a = waku + 1;
                        if (waku >= obj.hp[boss_num]) { dead_a = 0; }
                        DX.DrawRotaGraph(790 - en_data.hp[obj.id[boss_num]] * 32 + waku * 32, 48, 1, 0, system.hp_rainbow[dead_a], 1, 0);
                    }
                }
                else
                {
                DX.DrawRotaGraph(694, 32, 1, 0, system.boss_gage, 1);
                int x = 598;
                int y = 31;
                int hp_x;
                double gage_max = 200;
                // The gauge is 200 px wide. For example, hp 30 of 120 gives 50, so pixels 0 to 49
                // use boss_line[0] and the rest use boss_line[1]; hp 0 or less makes every pixel
                // boss_line[1].
                int gage_cnt = (int)((double)(obj.hp[boss_num]) / (double)(en_data.hp[obj.id[boss_num]]) * gage_max);
                bool dead_f = false;
                for (int act = 0; act < gage_max; act++)
                {
                    hp_x = act;
                    if (act == gage_cnt || obj.hp[boss_num] <= 0) { dead_f = true; }
                    if(dead_f) { DX.DrawRotaGraph(x + hp_x, y, 1, 0, system.boss_line[1], 1); }  //ボスのゲージを描画
                    else { DX.DrawRotaGraph(x + hp_x, y, 1, 0, system.boss_line[0], 1); }
                }
                DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);
                }
            }
        }
        /// <summary>
        /// Draws the timer spinner, the remaining-count digit and a 32-segment progress bar, then
        /// advances timer_count until timer_limit+59.
        /// </summary>
        public void Action_timer_draw()  //タイマー描画
        {
            int i = 32;   //表示X座標位置
            int timer_x;
            int timer_y = proj_height - 32;
            int num = 0;
            int c_size = 32;
            // The spinner steps through frames 0 to 11, one every 5 counts of each 60-count cycle.
            num = (int)((timer_count % 60) / 5);
            DX.DrawRotaGraph(i, timer_y, 1, 0, system.progress_spin[num], 1);
            // The digit is floor(remaining/60)+1. For example, 599 counts left shows 10 and 600
            // left shows 11.
            num = (int)((timer_limit - timer_count + 60) / 60);   //残り秒数表示
            DX.DrawRotaGraph(i, timer_y, 1, 0, system.progress_number[num], 1);

            for (int j = 0; j < c_size; j++)
            {
                timer_x = j * 16+80;  //演出の余りが出たら調整余地
                // Segment 0 uses bar frame 0, segments 1 to 30 keep frame 1, and segment 31 uses
                // frame 2.
                if (j == 0) { num = 0; }     //最初
                if (j == 1) { num = 1; }   //次
                if (j == c_size - 1) { num = 2; }   //終点
                DX.DrawRotaGraph(timer_x, timer_y, 1, 0, system.progress_bar[num], 1);
                // The filled segments are timer_count*32/timer_limit. For example, 300 of 600
                // fills 16 segments.
                if (j < (timer_count * c_size / timer_limit))
                {
                    DX.DrawRotaGraph(timer_x, timer_y, 1, 0, system.progress_gage, 1);
                }
            }
            if(timer_count < timer_limit+59) { timer_count++; }
        }
        /// <summary>
        /// Draws the goal counter box at the top and fills it according to counter_type: kills,
        /// breaks or a material count over boss_counter. Type 12 shows Money minus boss_counter
        /// over material_cnt.
        /// </summary>
        public void Action_counter_draw()  //カウンタ描画
        {
            int cnt_x = 363;
            int count_y = Fontsize;
            string result = "";
            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 128);
            DX.DrawBox(cnt_x - 16, count_y - 8, cnt_x + 80, count_y + 32+8, DX.GetColor(128, 128, 128), DX.TRUE);
            DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);
            switch (counter_type)
            {
                case 0:
                    // Type 0 and type 2 icons are lowered by half their height, from pl_data and
                    // mt_data respectively.
                    DX.DrawRotaGraph(cnt_x, count_y + (int)(pl_data.div_y[cnt_gid] / 2), 1, 0, pl_data.handle[cnt_gid, cnt_gtype], 1, 0);
                    result = Convert.ToString(kill_cnt) + "/" + Convert.ToString(boss_counter);
                    Draw_string(result, cnt_x + 16, count_y, result.Length, true);
                    break;
                case 1:
                    DX.DrawRotaGraph(cnt_x, count_y, 1, 0, gm_data.handle[cnt_gid, cnt_gtype], 1, 0);
                    result = Convert.ToString(break_cnt) + "/" + Convert.ToString(boss_counter);
                    Draw_string(result, cnt_x + 16, count_y, result.Length, true);
                    break;
                case 2:
                    DX.DrawRotaGraph(cnt_x, count_y + (int)(mt_data.col_y[cnt_gid] / 2), 1, 0, mt_data.handle[cnt_gid, cnt_gtype], 1, 0);
                    result = Convert.ToString(mat.material_num[cnt_gid]) + "/" + Convert.ToString(boss_counter);
                    Draw_string(result, cnt_x + 16, count_y, result.Length, true);
                    break;
                case 12:
                    DX.DrawRotaGraph(cnt_x, count_y + (int)(mt_data.col_y[cnt_gid] / 2), 1, 0, mt_data.handle[cnt_gid, cnt_gtype], 1, 0);
                    result = Convert.ToString(Money - boss_counter) + "/" + Convert.ToString(material_cnt);
                    Draw_string(result, cnt_x + 16, count_y, result.Length, true);
                    break;
            }
        }
        /// <summary>
        /// Sets up the counter: type 2 gives counter_type 0, type 4 gives 1 and type 6 gives 2. Any
        /// other type leaves counter_type as it was, but the graphic ids and counter_set are still
        /// written.
        /// </summary>
        public void Action_counter_setup(int type, int g_id, int gtype)   //カウンタオブジェクトを配置
        {
            switch (type)
            {
                case 2:
                    counter_type = 0;
                    break;
                case 4:
                    counter_type = 1;
                    break;
                case 6:
                    counter_type = 2;
                    break;
            }
            cnt_gid = g_id;
            cnt_gtype = gtype;
            counter_set = true;
        }
    }
}
