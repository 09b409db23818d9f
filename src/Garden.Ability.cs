/*
 * Runs one step of the copied ability chosen by replicate_id[repslot] for object num and returns
 * whether the object may move this step (0) or is held (-1). Each case is a script keyed on
 * obj.move_count[num]. It spawns effects with Action_effect_appear or Action_beffect_appear and
 * hit boxes with Action_hit_appear or Action_bullet_appear, then tunes them through the shared ef
 * and hit arrays by the returned index. Most cases end by restoring Heart_Idle (Energon_Idle in
 * Goofoth mode), zeroing move_count and clearing ability_run. A second method reads the stage
 * collision tile beside an object.
 */
using System;


namespace Gardener {
	partial class Garden {

		//ハートの技
		int Action_ability_use(int num){

			
			//返り値が0の場合 移動可能 返り値が-1の場合 移動不可

			int ans =0;


			// tempage holds the effect index most recently spawned or looked up; i holds the hit
			// index that the hit.* settings below are written to.
			int tempage=0;
			int i=0;//当たり判定参照用;

			// The default case returns 0 and clears ability_run, so an id with no script ends at
			// once.
			switch(replicate_id[repslot]){
			
			case (int)GimmickId.Heart_Fullcharge:{
				//フロルの波動
				if(obj.move_count[num] < 16){
					// Every held step returns -1 straight away, so the idle and end checks further
					// down never run while charging.
					if(hitkey[30]==1){
						if(obj.move_count[num]==1){
							Action_se_player("charge_bullet.wav");
							obj.child_ef[num,0] = Action_effect_appear(num,"Energy_ball.png",0,
															obj.x[num],obj.y[num]+2,0,0,obj.direct[num]);
							ef.follow[obj.child_ef[num,0]]=true;
							ef.follow_x[obj.child_ef[num,0]]=32;
							ef.follow_y[obj.child_ef[num,0]]=0;
							ef.blender[obj.child_ef[num,0]]=1;
							ef.blend_pal[obj.child_ef[num,0]]=128;


						}
						// At 15 the plain ball is swapped for a looping one. Rewinding the count
						// to 14 keeps it below 16, so the hold keeps coming back to this branch
						// instead of falling through to the end checks.
						if(obj.move_count[num]==15){
							if(obj.child_ef[num,0]>=0){
								Action_effect_dispose(obj.child_ef[num,0]);
							}
							obj.child_ef[num,0] = Action_effect_appear(num,"Energy_ball_2.png",0,
															obj.x[num],obj.y[num]+2,0,0,obj.direct[num]);
							ef.follow[obj.child_ef[num,0]]=true;
							ef.aniloop[obj.child_ef[num,0]]=true;
							ef.follow_x[obj.child_ef[num,0]]=32;
							ef.follow_y[obj.child_ef[num,0]]=0;
							ef.loop_max[obj.child_ef[num,0]]=60;
							ef.blender[obj.child_ef[num,0]]=1;
							ef.blend_pal[obj.child_ef[num,0]]=128;
							obj.move_count[num]=14;
						}

						// Charging on the ground cancels horizontal drift, but charging in the air
						// keeps it.
						if(obj.land[num]){
							obj.vx[num]=0;
						}
						ans = -1;
						goto End;
					}
					else{
						// Weak shot: a 32x32 hit box rides a bullet moving 16 px per step. It
						// knocks back 10 forward and 5 vertically. Stat is set to 0 and the method
						// returns 0 at once, so the tail below is skipped.
						if(obj.move_count[num]<15){
							if(obj.child_ef[num,0]>=0){
								Action_effect_dispose(obj.child_ef[num,0]);
							}
							tempage = Action_beffect_appear(num,"life_b.png",0,obj.x[num]+16*obj.direct[num],obj.y[num],
											16*obj.direct[num],0,obj.direct[num],  "bullet_erase.png",true,true);
							ef.blender[tempage]=1;
							ef.blend_pal[tempage]=255;

	
							i = Action_hit_appear(obj.element[num], tempage, 3 ,0,0,32,32, 32);
							
							
							
							obj.s_hit_id[num]=i;
							hit.el_vx[i] = 10*obj.direct[num];
							hit.el_vy[i] = 5;
							Action_se_stop("charge_bullet.wav");
							Action_se_player("shot.wav");
							obj.stat[num]=0;
							ans = 0;
							obj.ability_run[num] = false;
							goto End;

						}
						else{
							// Charged shot: the bullet is drawn at double size with a trail, its
							// hit box is 64x64 with power 4, and the bullet index is kept in
							// child_ef. There is no goto, so the recoil and end checks below still
							// run.
							if(obj.child_ef[num,0]>=0){
								Action_effect_dispose(obj.child_ef[num,0]);
							}

							tempage = Action_beffect_appear(num,"life_b.png",0,obj.x[num]+16*obj.direct[num],obj.y[num],
											16*obj.direct[num],0,obj.direct[num], "", "kiseki","Heart_Arrow_b.png",false,false);
							ef.extend[tempage]=2;
							ef.blender[tempage]=1;
							ef.blend_pal[tempage]=255;
							ef.bullet_finalef[tempage]="bullet_erase.png";
							obj.child_ef[num,0] = tempage;

	
							i = Action_hit_appear(obj.element[num], tempage, 3 ,0,0,64,64, 32);
							
							
							
							obj.s_hit_id[num]=i;
							hit.el_vx[i] = 10*obj.direct[num];
							hit.el_vy[i] = -5;
							hit.power[i] = 4;
							Action_se_stop("charge_bullet.wav");
							Action_se_player("beat.wav");
							// Recoil is opposite to the facing: for direct 1, vx = 1*0.5*-15 =
							// -7.5.
							obj.vx[num]=obj.direct[num]*0.5*-15;

						}
						

						}
					
						
					
					
				}
				// Ground friction takes 20% per call, so a recoil of -7.5 becomes -6, then -4.8.
				if(obj.land[num]){
							obj.vx[num]=obj.vx[num]* 0.8;
				}

				i = obj.s_hit_id[num];
				tempage = obj.child_ef[num,0];

				

				// The shot phase continues only while stat is Avoid. Any other stat ends the
				// ability at once with a return of 0.
				if(obj.stat[num] != (int)ObjectStat.Avoid){
					obj.stat[num] = (int)ObjectStat.Heart_Idle;
					if(obj.mode[num]==(int)CharMode.Goofoth){
						obj.stat[num] = (int)ObjectStat.Energon_Idle;
					}
					obj.move_count[num] = 0;
					ans = 0;
					obj.ability_run[num] = false;
					goto End;
				}




				// Ends at count 40. Until then it returns -1, which holds the object through the
				// recoil.
				if(obj.move_count[num] >= 40){
					obj.stat[num] = (int)ObjectStat.Heart_Idle;
					if(obj.mode[num]==(int)CharMode.Goofoth){
						obj.stat[num] = (int)ObjectStat.Energon_Idle;
					}
					obj.move_count[num] = 0;
					ans = 0;
					obj.ability_run[num] = false;
					goto End;
				}
				else{
					ans = -1;	
				}

				
				
               
				goto End;
				}
				
			case (int)GimmickId.Heart_Mille_Tiger:{
				//天壌無凌刃
				//画面に残像つける
				 if(obj.move_count[num] ==3){
                    // For the duration of the dash the object floats and cannot be hurt. Count 17
                    // restores damage and count 24 restores gravity.
                    obj.gravity[num] = false;
                    obj.invinsible[num] = true;
                    obj.vy[num] = 0;

                     // This hit box is attached to the object itself (num), not to an effect, so
                     // it travels with the dash. Its knockback is opposite to the facing.
                     i = Action_hit_appear(obj.element[num], num, obj.element[num], 0,0,64,64,15);
                     hit.el_vx[i] = -10*obj.direct[num];
                     hit.el_vy[i] = 5;
                     hit.power[i] = 4;
                     hit.type[i] = 2;


                     // The afterimage trail is enabled with a limit of 10. The camera gets a
                     // horizontal shake lasting 3 with an amplitude of 4.
                     obj.zanzo[num] = true;
                     obj.zanzo_cnt[num] =0;
                     obj.zanzo_limit[num] =10;

                     cam_type = "shake_x";
                     cameffe_cnt=0;
                     cameff_time=3;
                     cam_shake_max=4;
                     
                     Action_se_player("slash_2.wav");
                 }

                 // Steps 3 to 12 each leave a slash effect with its own 32x32 hit box at the
                 // current spot, and push vx to 32 per step in the facing direction. That is ten
                 // slashes along the path.
                 if(3<=obj.move_count[num] && obj.move_count[num]<=12){
                 tempage = Action_effect_appear(num,"toge_issen.png",0,obj.x[num],obj.y[num],0,0,obj.direct[num]);
                 // The last slash, at count 12, switches to manual animation.
                 if(obj.move_count[num]==12){
                     ef.animanual[tempage] = true;
                 }
                 ef.blender[tempage] =1;
                 ef.blend_pal[tempage] = 192;

                i = Action_hit_appear(obj.element[num], tempage, 3 ,0,0,32,32, 9);
                hit.el_vx[i] = -10*obj.direct[num];
                hit.el_vy[i] = 5;
                    hit.type[i] = 2;
                 obj.vx[num] = 32*obj.direct[num];

                 }

                // After the dash a grounded object stops. In the air it keeps a small forward
                // drift (direct*2) and a slow fall.
                if(13<=obj.move_count[num] && obj.move_count[num]<=25*10+5){
                
                    if(obj.land[num]){
                        obj.vx[num] =0;

                    }
                    if(obj.move_count[num]==13){
                    obj.vx[num] = obj.direct[num]*2;
                    obj.vy[num] =0.5;
                    obj.flict[num]=true;   
                    }

                    if(obj.move_count[num]==17){
                        obj.invinsible[num]=false;
                        obj.vy[num] =1;

                    }

                    if(obj.move_count[num]==24){
                        obj.gravity[num]= true;
                    }

                 } 
                // An early exit from Heart_Ability also restores invincibility and gravity,
                // because counts 17 and 24 may not have been reached. The normal end at 26 already
                // has both restored.
                if(obj.stat[num]!=(int)ObjectStat.Heart_Ability){
                    obj.stat[num] = (int)ObjectStat.Heart_Idle;
                     if(obj.mode[num]==(int)CharMode.Goofoth){
                        obj.stat[num] = (int)ObjectStat.Energon_Idle;
                    }
                    obj.move_count[num]=0;
                    ans=0;
                    obj.ability_run[num] = false;
                    obj.invinsible[num]=false;
                    obj.gravity[num]=true;
                    goto End;
                 }
                 if(obj.move_count[num] == 26){
                     obj.stat[num] = (int)ObjectStat.Heart_Idle;
                     if(obj.mode[num]==(int)CharMode.Goofoth){
                        obj.stat[num] = (int)ObjectStat.Energon_Idle;
                    }
                     obj.move_count[num] = 0;

                     ans = 0;
                     obj.ability_run[num] = false;
                     goto End;
                 }
                 else{
                     ans = -1;
                 }
				
				goto End;
				}
				
			case (int)GimmickId.Heart_Dimensional_Toge:{
				//烈席怒濤の陣

				if(obj.move_count[num] ==1){

                    // The jump is -5 on the ground and -10 in the air; the airborne value
                    // overwrites the first assignment.
                    obj.vy[num] = -5;
                    if(!obj.land[num]){
                        obj.vy[num] = -10;
                    }
                    
				}
                // A grounded object creeps forward 1 px per step for steps 1 to 10 and is stopped
                // from step 11.
                if(1<=obj.move_count[num] && obj.move_count[num]<=10 && obj.land[num]){
                    obj.vx[num] = 1*obj.direct[num];
                    
				}
                if(obj.move_count[num]>=11 && obj.land[num]){
                    obj.vx[num] = 0;
                    
				}
                 // Steps 1 to 14 (4*3+2) each throw one spike. The offset rotates with count%3: 0
                 // gives (44,-20) and plays the sound, 1 gives (52,+12), 2 gives (60,-4). For
                 // example, count 7 has remainder 1, so the spike appears 52 px ahead and 12 px
                 // below. The sound plays on counts 3, 6, 9 and 12.
                 if(1<=obj.move_count[num] && obj.move_count[num]<=4*3+2){
                                int tempx=0,tempy=0;

					 if(obj.move_count[num]%3==0){
						tempx = (int)obj.x[num]+44*obj.direct[num];
						tempy = (int)obj.y[num]-20;
                        Action_se_player("draw.wav");
                    }
                     if(obj.move_count[num]%3==1){
						tempx = (int)obj.x[num]+52*obj.direct[num];
						tempy = (int)obj.y[num]+12;
						
                    }
                     if(obj.move_count[num]%3==2){
						tempx = (int)obj.x[num]+60*obj.direct[num];
						tempy = (int)obj.y[num]-4;
                       
                    }
                    // Each spike flies at 16 px per step and ends after 3 animation frames. Its
                    // hit box lasts 30 with power 2.
                    tempage = Action_effect_appear(num,"toge.png",0,tempx,tempy,16*obj.direct[num],0,obj.direct[num]);
                    ef.blender[tempage] =1;
                    ef.blend_pal[tempage] = 255;
                    ef.animanual[tempage] = true;
                    ef.anima_id[tempage] = 1;
                    ef.end_flame[tempage] = 3;

					i = Action_hit_appear(obj.element[num], tempage, 3 ,0,0,32,32, 30);
                    hit.el_vx[i] = 10*obj.direct[num];
                    hit.el_vy[i] = 5;
                    hit.power[i] = 2;
                    hit.type[i] = 2;

				}
                
                if(obj.stat[num]!=(int)ObjectStat.Heart_Ability){
                    obj.stat[num] = (int)ObjectStat.Heart_Idle;
                     if(obj.mode[num]==(int)CharMode.Goofoth){
                        obj.stat[num] = (int)ObjectStat.Energon_Idle;
                    }
                    obj.move_count[num]=0;
                    ans=0;
                    obj.ability_run[num] = false;
                    goto End;
                 }
                 // Ends at count 22, leaving steps 15 to 21 as recovery with a return of -1.
                 if(obj.move_count[num] == 22){
                     obj.stat[num] = (int)ObjectStat.Heart_Idle;
                     if(obj.mode[num]==(int)CharMode.Goofoth){
                        obj.stat[num] = (int)ObjectStat.Energon_Idle;
                    }
                     obj.move_count[num] = 0;

                     ans = 0;
                     obj.ability_run[num] = false;
                     goto End;
                 }
                 else{
                     ans = -1;
                 }
				
				goto End;}
				
			case (int)GimmickId.Heart_Gouentou:{
				//咆灼震源

				if(obj.stat[num]==(int)ObjectStat.Energon_Ability){
					//地面～
					 if(obj.move_count[num] ==1){

                    // The Energon form hops up with vy -10 and slides backward at -4*direct during
                    // steps 1 to 10.
                    obj.vy[num] = -10;
                    
				}
                if(1<=obj.move_count[num] && obj.move_count[num]<=10){
                    obj.vx[num] = -4*obj.direct[num];
                }
                if(obj.move_count[num]==1){
                    for(int j=0;j<3;j++){

                    // The three spikes fan out at pi/8, 3pi/16 and pi/4 (22.5, 33.75 and 45
                    // degrees). At speed 16 the first has tvx = 16*cos(22.5°) ≈ 14.8 in the facing
                    // direction and tvy ≈ 6.1.
                    double rad = Math.PI*j/16 +Math.PI/8;
                    double speed=16;
                    double tvx = obj.direct[num] * speed*Math.Cos(rad);
                    double tvy = speed*Math.Sin(rad);

                    tempage = Action_beffect_appear(num,"toge.png",2,obj.x[num]+4*obj.direct[num],obj.y[num]+4,tvx,tvy,obj.direct[num],  "bullet_erase.png",true,true);
                    ef.blender[tempage]=1;
                    ef.blend_pal[tempage]=255;
                    ef.animanual[tempage] = true;
                    ef.end_flame[tempage] = 60;

                    // The drawn angle is mirrored when facing left so that it matches the
                    // x-flipped velocity.
                    if(obj.direct[num]==1){
                        ef.angle[tempage] = rad;
                    }
                    else{
                        ef.angle[tempage] = -rad;
                    }

                
                    i= Action_bullet_appear(obj.element[num],tempage,3,0, 0,32,32,30);

                    hit.el_vx[i] =10*obj.direct[num]*Math.Cos(rad);
                    // rad is always positive here, so Math.Sign gives 1 and el_vy is 5 for all
                    // three.
                    hit.el_vy[i] =(int)(5*Math.Sign(rad));
                    hit.power[i] = 3;
                    hit.type[i] = 2;

                    
                    }
                    Action_se_player("slash_2.wav");
				}
                if(obj.move_count[num]>=11 && obj.land[num]){
                    obj.vx[num] = 0;
				}
				
				}
				else if(obj.stat[num]==(int)ObjectStat.Heart_Ability){
					//氷面～
                    int dis=17;
					// The Heart form marks four ice spots on counts 1, 3, 5 and 7, at 24*(count+2)
					// px ahead: 72, 120, 168 and 216. Each marker ends after dis (17) frames.
					if(obj.move_count[num]==1 || obj.move_count[num]==3
                    || obj.move_count[num]==5 || obj.move_count[num]==7){
                        tempage = Action_effect_appear(num,"turara.png",5,
                                        obj.x[num]+obj.direct[num]*24*(obj.move_count[num]+2),
                                        obj.y[num]+12,0,0,obj.direct[num]);
                        ef.blender[tempage]=1;
                        ef.blend_pal[tempage]=255;
                        ef.animanual[tempage] = true;
                        ef.end_flame[tempage] = dis;
                        Action_se_player("draw.wav");

                    
                    }
					// The shake (time 5, amplitude 8) and the ice sound start when the first
					// marker expires.
					if(obj.move_count[num]==1+dis){
					cam_type = "shake_x";
                     cameffe_cnt=0;
                     cameff_time=5;
                     cam_shake_max=8;
                     Action_se_player("iceing.wav");
						}
					// Exactly dis steps after each marker, a tall 32x96 bullet rises at the same
					// x. The offset uses count-dis, so count 18 maps back to 72 px. It knocks
					// upward at -20.
					if(obj.move_count[num]==1+dis || obj.move_count[num]==3+dis
                    || obj.move_count[num]==5 +dis|| obj.move_count[num]==7+dis ){
                        tempage = Action_effect_appear(num,"turara.png",4,
                                        obj.x[num]+obj.direct[num]*24*(obj.move_count[num]-dis+2),
                                        obj.y[num]+12,0,0,obj.direct[num]);
                        ef.blender[tempage]=1;
                        ef.blend_pal[tempage]=255;

   
                        i = Action_bullet_appear(obj.element[num],tempage,3,0, 0,32,96,25);
                        hit.el_vx[i] =5 * obj.direct[num];
                        hit.el_vy[i] = -20;
                        hit.power[i] = 3;
                        hit.type[i] = 2;
                    

                    
                    }
                } 
                if(obj.stat[num]!=(int)ObjectStat.Energon_Ability && obj.stat[num]!=(int)ObjectStat.Heart_Ability){
                    obj.stat[num] = (int)ObjectStat.Heart_Idle;
                     if(obj.mode[num]==(int)CharMode.Goofoth){
                        obj.stat[num] = (int)ObjectStat.Energon_Idle;
                    }
                    obj.move_count[num]=0;
                    ans=0;
                    obj.ability_run[num] = false;
                    goto End;
                 }
                 // The two forms have different lengths: Energon ends at 30 and Heart at 45.
                 if(
                    (obj.move_count[num] == 30 
                    && obj.stat[num]==(int)ObjectStat.Energon_Ability)
                    ||
                    (obj.move_count[num] == 45 
                    && obj.stat[num]==(int)ObjectStat.Heart_Ability)
                    )
                     {
                     obj.stat[num] = (int)ObjectStat.Heart_Idle;
                     if(obj.mode[num]==(int)CharMode.Goofoth){
                        obj.stat[num] = (int)ObjectStat.Energon_Idle;
                    }
                     obj.move_count[num] = 0;

                     ans = 0;
                     obj.ability_run[num] = false;
                     goto End;
                 }
                 else{
                     ans = -1;
                 }
             
                 goto End;
				}
				
			// Both ids share one script; only the effect frame differs, 0 for Heart and 1 for
			// Fluville.
			case (int)GimmickId.Heart_Magnet_hand:
			case (int)GimmickId.Fluville_Magnet:{
				//Magnetハンド
					Action_Magnet_Force(num);
				// On entry the stat is forced to Heart_Magnet and the count is reset.
				if(obj.stat[num] !=(int)ObjectStat.Heart_Magnet){
					obj.stat[num] = (int)ObjectStat.Heart_Magnet;
					obj.move_count[num] = 0;
				}

				// child_ef -1 means no hand effect exists yet, so the hand is created once and
				// then follows 16 px ahead and 32 px above.
				if(obj.child_ef[num,0]==-1){
					tempage=0;
					if(replicate_id[repslot] == (int)GimmickId.Fluville_Magnet){
						tempage=1;
					}
					
				obj.child_ef[num,0] = Action_effect_appear(num,"magnethand.png",
					tempage,obj.x[num],obj.y[num],0,0,obj.direct[num]);
				ef.follow[obj.child_ef[num,0]]=true;
				ef.follow_x[obj.child_ef[num,0]]=16;
				ef.follow_y[obj.child_ef[num,0]]=-32;
					
				ef.blender[obj.child_ef[num,0]]=1;
				ef.blend_pal[obj.child_ef[num,0]]=192;
				ef.animanual[obj.child_ef[num,0]]=true;
				}

				// Releasing key 30 disposes the hand and ends the ability. While the key is held,
				// magnets is set and ans stays 0, so the object can still move.
				if(hitkey[30]==0){
					if(obj.child_ef[num,0]!=-1){
						Action_effect_dispose(obj.child_ef[num,0]);
					}
                    obj.stat[num] = (int)ObjectStat.Heart_Idle;
                     if(obj.mode[num]==(int)CharMode.Goofoth){
                        obj.stat[num] = (int)ObjectStat.Energon_Idle;
                    }
                    obj.move_count[num]=0;
                    ans=0;
                    obj.ability_run[num] = false;
                    goto End;
					
				}
				else{
					obj.magnets[num]=true;
					

				}
				
				goto End;
				
				}
				
			case (int)GimmickId.Heart_Japanize:{
				//トイボックス
				int put;//put : 出すid

				if(obj.land[num]){
					obj.vx[num] =0;
				}

				// The toybox appears once, 32 px ahead and 16 px above, and follows the object.
				if(obj.move_count[num]==1){
					obj.child_ef[num,0] = Action_effect_appear(num,"Toybox.png",0,
										obj.x[num]+32*obj.direct[num],obj.y[num]-16,0,0,obj.direct[num]);
					ef.follow[obj.child_ef[num,0]]=true;
					ef.follow_x[obj.child_ef[num,0]]=32;
					ef.follow_y[obj.child_ef[num,0]]=-16;
					}

				// At 18 the box itself gets a 32x96 hit box with power 6 lasting 8.
				if(obj.move_count[num]==18){
							i = Action_hit_appear(obj.element[num], obj.child_ef[num,0], obj.element[num] ,0,0,32,96, 8);
							
							
							
							hit.el_vx[i] = 10*obj.direct[num];
							hit.el_vy[i] = 0;
							hit.power[i] = 6;
							Action_se_player("draw.wav");
				}
				

				// Each pass through 26 advances toybox_num through toybox_table and wraps it to 0
				// at the end, which cycles the offered item.
				if(obj.move_count[num]==26){
					toybox_num++;
					if(toybox_num>=toybox_table.Length){
						toybox_num=0;
					}
					Action_se_player("select_3.wav");
				}

				// Pressing key 44 during steps 25 to 28 places the current item 32 px ahead and 32
				// px above. Any earlier phantom and pre_phantom_obj are removed first. Jumping the
				// count to 29 leaves the selection loop.
				if(hitkey[44]==1 && 28>= obj.move_count[num] && obj.move_count[num] >= 25){
					Action_Phantom_Eraser(num);
					if(pre_phantom_obj!=-1){
						Action_object_dispose(pre_phantom_obj);
						pre_phantom_obj=-1;
					}
					
					put = toybox_table[toybox_num];

					phantom_obj = Action_gimmick_set(put,
									obj.x[num]+32*obj.direct[num],obj.y[num]-32, gm_data.col_x[put],gm_data.col_y[put]);
					obj.direct[phantom_obj] = obj.direct[num];
					i=Action_effect_appear(phantom_obj,"copyheart.png",0,
									obj.x[phantom_obj],obj.y[phantom_obj],1,0,0,0,0);
					ef.blender[i]=1;
					ef.blend_pal[i]=192;
					obj.move_count[num]=29;
					Action_se_player("copy.wav");
				}
				// Reaching 28 rewinds the count to 24 and the box animation to frame 24, so steps
				// 24 to 28 repeat and the item keeps changing until key 44 is pressed.
				if(obj.move_count[num]==28){
					obj.move_count[num]=24;
					ef.flame[obj.child_ef[num,0]] = 24;
				}
				// think_fade climbs by one per call and stops at 17.
				if(obj.think_fade[num] <= 16){
					obj.think_fade[num]++;
				}

				//back to idle
                if(obj.stat[num]!=(int)ObjectStat.Heart_Japanize){

					if(obj.child_ef[num,0]!=-1){
						Action_effect_dispose(obj.child_ef[num,0]);
						obj.child_ef[num,0] = -1;
					}
					obj.stat[num] = 0;
					obj.move_count[num]=0;
					ans = 0;
					obj.ability_run[num] = false;
                    
                }
				// After a placement at 29 the ability ends at 35. The box is disposed and child_ef
				// is reset to -1.
				if(obj.move_count[num]>=35){
					
					if(obj.child_ef[num,0]!=-1){
						Action_effect_dispose(obj.child_ef[num,0]);
						obj.child_ef[num,0] = -1;
					}

					obj.stat[num] = (int)ObjectStat.Heart_Idle;
					if(obj.mode[num]==(int)CharMode.Goofoth){
                        obj.stat[num] = (int)ObjectStat.Energon_Idle;
                    }
					obj.move_count[num] = 0;

					ans = 0;
					obj.ability_run[num] = false;
					goto End;

				}
				else{
					ans = -1;
				}
				goto End;
				}
			
			case (int)GimmickId.Echo_1:{
				//ｴｺｰ第一形態
				if(obj.move_count[num] ==1){
						

					// If hitkey[200] is held when the copy is placed, it starts with vy -8.
					int ex_vy=0;
					if(hitkey[200]==1){
						ex_vy=-8;
					}

					Action_Phantom_Eraser(num);
					// The copy is the same gimmick as the replicated id. It is placed 32 px ahead,
					// faces the same way and floats with gravity off.
					phantom_obj = Action_gimmick_set(replicate_id[repslot],
									obj.x[num]+32*obj.direct[num],obj.y[num], gm_data.col_x[replicate_id[repslot]],gm_data.col_y[replicate_id[repslot]]);
					obj.direct[phantom_obj] = obj.direct[num];
									obj.gravity[phantom_obj]=false;
									obj.function[phantom_obj]=true;
									obj.vy[phantom_obj]=ex_vy;
					Action_se_player("metal.wav");
				}
				// The ability lasts a single step: the count-1 call places the copy and ends in
				// the same call, returning 0.
				if(obj.move_count[num]>=1){
					obj.stat[num] = (int)ObjectStat.Heart_Idle;
					if(obj.mode[num]==(int)CharMode.Goofoth){
                        obj.stat[num] = (int)ObjectStat.Energon_Idle;
                    }
					obj.move_count[num] = 0;
					ans = 0;
					obj.ability_run[num] = false;
					goto End;
				}
				else{
					ans = -1;
				}
				
				goto End;
			}
				
			case (int)GimmickId.Fluville_Propeller:{
				//プロペラ
				if(obj.move_count[num]==1){
					// The propeller starts 16 px ahead, moving 16 px per step, with a looping
					// 10-frame animation and an afterimage trail. Its 64x32 hit box with power 3
					// is attached to it.
					obj.child_ef[num,0] = Action_beffect_appear(num,"propeller.png",0,obj.x[num]+16*obj.direct[num],obj.y[num]
									,16*obj.direct[num],0,obj.direct[num], "bullet_erase.png","zanzo","pro_zanzo.png",false,false);
                    ef.blender[obj.child_ef[num,0]]=1;
                    ef.blend_pal[obj.child_ef[num,0]]=255;
                    ef.effect_pal[obj.child_ef[num,0]]=128;
                    ef.aniloop[obj.child_ef[num,0]] = true;
                    ef.loop_max[obj.child_ef[num,0]]=10;
                    ef.zanzo[obj.child_ef[num,0]]=true;


                   
               
					i = Action_hit_appear(obj.element[num], obj.child_ef[num,0], 3 ,0,0,64,32, 32);
					obj.s_hit_id[num]=i;
					hit.el_vx[i] = 10*obj.direct[num];
					hit.el_vy[i] = 5;
					hit.power[i] = 3;
					Action_se_player("flight.wav");

				}
				// Steps 2 to 17 brake it by 1 per step horizontally and also add -1 to vy. After
				// the 16 steps, vx has gone from 16 to 0 and vy from 0 to -16.
				if(2<=obj.move_count[num] && obj.move_count[num]<=17 && obj.child_ef[num,0]>=0){
					ef.vx[obj.child_ef[num,0]] -= 1*obj.direct[num];
					ef.vy[obj.child_ef[num,0]]-=1;
					}
				if(obj.move_count[num]>=25){
					obj.stat[num] = (int)ObjectStat.Heart_Idle;
					if(obj.mode[num]==(int)CharMode.Goofoth){
                        obj.stat[num] = (int)ObjectStat.Energon_Idle;
                    }
					obj.move_count[num] = 0;
					ans = 0;
					obj.ability_run[num] = false;
					goto End;
				}
				else{
					ans = -1;
				}
				goto End;
				}
				
			case (int)GimmickId.Garte_cannon:{

				//ガルテキャノン

				if(obj.land[num]){
							obj.vx[num] =0;
				}


				// The aiming cursor starts 32 px ahead. Grounded movement is stopped for the whole
				// ability.
				if(obj.move_count[num]==1){
					obj.child_ef[num,0] = Action_effect_appear(num,"cursor.png",0,
										obj.x[num]+32*obj.direct[num],obj.y[num],0,0,obj.direct[num]);
					ef.blender[obj.child_ef[num,0] ]=1;
                    ef.blend_pal[obj.child_ef[num,0]]=255;
					Action_se_player("swing.wav");

				}

				// While key 30 is held, the count is pinned at 2 and hitkey[203], [205], [200] and
				// [208] move the cursor by -8 x, +8 x, -8 y and +8 y per call. Releasing the key
				// jumps the count to 4 and confirms.
				if(obj.move_count[num] <= 3){
					
					if(hitkey[30]==0){
						obj.move_count[num] = 4;
						Action_se_player("decide.wav");
					}else {
						obj.move_count[num] = 2;

						if(hitkey[203]==1){
						ef.x[obj.child_ef[num,0]] -= 8;
						}
						if(hitkey[205]==1){
							ef.x[obj.child_ef[num,0]] += 8;
						}
						if(hitkey[200]==1){
							ef.y[obj.child_ef[num,0]] -= 8;
						}
						if(hitkey[208]==1){
							ef.y[obj.child_ef[num,0]] += 8;
						}
					}
					
				}

				//プロジェクター
				if(obj.move_count[num] == 6){
					// At 6 a projected image of the gimmick replaces the cursor at the cursor's
					// position, starting at alpha 32.
					obj.child_ef[num,1] = Action_objef_appear(replicate_id[repslot],num,0,
									ef.x[obj.child_ef[num,0]], ef.y[obj.child_ef[num,0]],  0,0,
									obj.direct[num],20);
					if(obj.child_ef[num,0]!=-1){
						Action_effect_dispose(obj.child_ef[num,0]);
					}
					ef.blender[obj.child_ef[num,1]]=1;
					ef.blend_pal[obj.child_ef[num,1]]=32;
				}

				// Alpha rises 32 per step and is clamped. From 32 at step 6 it reaches 224 at 12,
				// then 256 at 13, which is clamped to 255.
				if(7 <= obj.move_count[num] && obj.move_count[num] <=24){
					ef.blend_pal[obj.child_ef[num,1]]+=32;
					if(ef.blend_pal[obj.child_ef[num,1]] >= 255){
						ef.blend_pal[obj.child_ef[num,1]] = 255;
					}
				}

				// At 25 the gimmick is placed at the projection's position, the projection is
				// disposed, and the ability ends.
				if( obj.move_count[num] >= 25){

					Action_Phantom_Eraser(phantom_obj);
					phantom_obj = Action_gimmick_set(replicate_id[repslot],ef.x[obj.child_ef[num,1]],ef.y[obj.child_ef[num,1]], gm_data.col_x[replicate_id[repslot]],gm_data.col_y[replicate_id[repslot]]);

					if(obj.child_ef[num,1]!=-1){
						Action_effect_dispose(obj.child_ef[num,1]);
					}

					obj.stat[num] = (int)ObjectStat.Heart_Idle;
					if(obj.mode[num]==(int)CharMode.Goofoth){
                        obj.stat[num] = (int)ObjectStat.Energon_Idle;
                    }
					obj.move_count[num] = 0;
					ans = 0;
					obj.ability_run[num] = false;
					goto End;
				}
				else {
					ans = -1;
				}

				goto End;
				}
				
			case (int)GimmickId.Energon_Warp_start:{

				
				//ゆるふわワープ

				if(obj.move_count[num]==1){
					// A save object with negative y cancels the warp at once with a return of 0.
					if(obj.y[save_object]<0){
						obj.move_count[num] = 0;
						ans = 0;
						obj.ability_run[num] = false;
						goto End; 

					}else{
						
						// For the duration of the warp the object is hidden, passes through
						// objects, floats and cannot be hurt.
						obj.draw[num]=false;
						obj.vx[num]=0;
						obj.vy[num]=0;
						obj.ghost[num] =true;
						obj.gravity[num] = false;
						obj.invinsible[num] = true;
						tempage = Action_effect_appear(num,"warp.png",0,
											obj.x[num],obj.y[num]-12,0,0,obj.direct[num]);
						ef.blender[tempage]=1;
						ef.blend_pal[tempage]=192;
						Action_se_player("warp.wav");


						savepos_x = obj.x[save_object];
						savepos_y = obj.y[save_object];
						// The velocity is one twentieth of the distance to the save object; for
						// example, a 400 px gap gives 20 per step.
						savepos_vx = (obj.x[save_object]-obj.x[num])/20;
						savepos_vy = (obj.y[save_object]-obj.y[num])/20;

					} 
				}
            
				// The stored velocity is applied during steps 10 to 30. The snap at step 40 sets
				// the final position to the saved point exactly, whatever distance those steps
				// covered.
				if(10<=obj.move_count[num] && obj.move_count[num]<=30){
					obj.vx[num] = savepos_vx;
					obj.vy[num] = savepos_vy;
				}

				if(obj.move_count[num] == 20+10+1){
					obj.vx[num] = 0;
					obj.vy[num] = 0;
                    
				}
				// At 35 a warp hole appears at the destination, before the object reappears at 40.
				if(obj.move_count[num] == 20+10+5){
					tempage = Action_effect_appear(num,"warphole.png",0,
											savepos_x, savepos_y,1,0,0,0,0);
					ef.blender[tempage]=1;
					ef.blend_pal[tempage]=192;
                   
				}

				if(obj.move_count[num] >= 20+10+10){
					obj.draw[num]=true;
					obj.ghost[num] =false;
					obj.gravity[num] = true;
					obj.invinsible[num] = false;
					obj.x[num] = savepos_x;
					obj.y[num] = savepos_y;

					obj.stat[num] = (int)ObjectStat.Heart_Idle;
					if(obj.mode[num]==(int)CharMode.Goofoth){
                        obj.stat[num] = (int)ObjectStat.Energon_Idle;
                    }
					obj.move_count[num] = 0;
					ans = 0;
					obj.ability_run[num] = false;
					goto End;
				}
				else {
					ans = -1;
				}
				goto End;
				}
				
			case (int)GimmickId.Energon_Guruine:{

				//舞い回廊
				if(obj.stat[num] == (int)ObjectStat.Energon_Ability){
							if(obj.move_count[num]==1){

					for(int j=0;j<7;j++){

						
					// The angle starts at -pi/2 and steps by pi/3.5 (about 51.4 degrees), so j = 0
					// to 6 covers 360 degrees. At speed 12, j = 0 gives tvx 0 and tvy -12.
					double rad = Math.PI/3.5 *j -Math.PI/2;
					double speed=12;
					double tvx = speed * Math.Cos(rad)*obj.direct[num];
					double tvy = speed * Math.Sin(rad);
							tempage = Action_beffect_appear(num,"star.png",j*2,obj.x[num],obj.y[num],
											tvx,
											tvy,
											obj.direct[num],  "bullet_erase.png",true,false);
							// Each star has braking movement with decrese 0.5, a looping 60-frame
							// manual animation, and an animation frame of j*2.
							ef.bullet_effect[tempage]="guruguru";
							ef.bullet_type[tempage]="brake";
							ef.decrese[tempage]=0.5f;
							ef.blender[tempage]=1;
							ef.blend_pal[tempage]=192;

							ef.angle[tempage]=rad;

							ef.animanual[tempage] = true;
							ef.anima_grafixed[tempage] = true;
							ef.aniloop[tempage] = true;
							ef.loop_max[tempage] = 60;

					

						i= Action_hit_appear(obj.element[num],tempage,3,0, 0,32,32,30);
						// Knockback equals the star's own launch velocity, so targets are pushed
						// outward from the ring's centre.
						hit.el_vx[i] = ef.vx[tempage];
						hit.el_vy[i] = ef.vy[tempage];
						hit.power[i]=4;


					}
					// Only the last star's index is kept in child_ef.
					obj.child_ef[num,0] = tempage;
					obj.vx[num]=0;
					obj.vy[num]=0;
					Action_se_player("draw.wav");
				}
				// The object is held still through step 15 and the form ends at 20. There is no
				// goto here, so control continues to the Heart_Ability check below, which does not
				// match this stat.
				if(obj.move_count[num] <= 15){
					obj.vx[num]=0;
					obj.vy[num]=0;
				}
				if(obj.move_count[num]>=20){
					obj.stat[num] = (int)ObjectStat.Heart_Idle;
					if(obj.mode[num]==(int)CharMode.Goofoth){
                        obj.stat[num] = (int)ObjectStat.Energon_Idle;
                    }
					obj.move_count[num] = 0;
					ans = 0;
					obj.ability_run[num] = false;

				}
				else {
					ans = -1;
				}
			}
				


			// Heart form: a star is launched 64 px ahead at 8 px per step, and a gimmick is
			// dropped where it ends up.
			if(obj.stat[num] == (int)ObjectStat.Heart_Ability){
				int temp_age=0;

				if(obj.move_count[num] ==1){
					tempage =Action_effect_appear(num,"star.png",12,obj.x[num]+64*obj.direct[num],obj.y[num]+16,
			1,0,8*obj.direct[num],0,obj.direct[num]);
					ef.bullet_effect[tempage]="guruguru";
					ef.blender[tempage]=1;
					ef.blend_pal[tempage]=128;
					ef.aniloop[tempage] = true;
					ef.loop_max[tempage]=60;
					obj.child_ef[num,0] = tempage;
					obj.vx[num]=0;
					obj.vy[num]=0;
					Action_se_player("draw.wav");
				}

				// While key 30 is held and the star is less than 480 px away horizontally, the
				// count is rewound to 1, so the star keeps flying.
				if(obj.move_count[num] == 2){
					double distance = Math.Abs(obj.x[num] - ef.x[obj.child_ef[num,0]]);
					tempage=obj.child_ef[num,0];

					if(hitkey[30]==1 && distance <480){
						obj.move_count[num] = 1;
						ef.vx[tempage] = 8*obj.direct[num];

						// A fading trail copy is left when the star's frame is a multiple of 8 and
						// its loop count is even. The trail frame is loop_num % 14.
						if(ef.flame[tempage]%8==0 && ef.loop_num[tempage]%2==0){
							int temp_anima = ef.loop_num[tempage] % 14;

							temp_age = Action_effect_appear(-1,"star.png",temp_anima,ef.x[tempage],ef.y[tempage],0,0,ef.direct[tempage]);
							ef.blender[temp_age]=2;
							ef.blend_pal[temp_age]=ef.effect_pal[tempage];
							ef.pal_decrece[temp_age]=true;
							ef.angle[temp_age]=ef.angle[tempage];

							ef.animanual[temp_age] = true;
							ef.anima_grafixed[temp_age] = true;
						}
					}


				}
				// At 4 the gimmick is placed at the star's x and at cam_y+64, falling with
				// gravity. The star leaves one last fading copy and is disposed.
				if(obj.move_count[num] == 4){
					Action_Phantom_Eraser(num);
					phantom_obj = Action_gimmick_set(replicate_id[repslot],ef.x[obj.child_ef[num,0]],cam_y+64,
					gm_data.col_x[replicate_id[repslot]],gm_data.col_y[replicate_id[repslot]]);
					obj.direct[phantom_obj]= obj.direct[num];
					obj.gravity[phantom_obj] = true;
					obj.function[phantom_obj] = true;

					tempage = obj.child_ef[num,0];
					temp_age = 
					Action_effect_appear(-1,"star.png",0,ef.x[tempage],ef.y[tempage],0,0,ef.direct[tempage]);
					ef.blender[temp_age]=2;
					ef.blend_pal[temp_age]=ef.effect_pal[tempage];
					ef.pal_decrece[temp_age]=true;
					ef.angle[temp_age]=ef.angle[tempage];

					Action_effect_dispose(tempage);
					Action_se_player("stardust.wav");
				}

				if(obj.move_count[num]>=10){
					obj.stat[num] = (int)ObjectStat.Heart_Idle;
					if(obj.mode[num]==(int)CharMode.Goofoth){
                        obj.stat[num] = (int)ObjectStat.Energon_Idle;
                    }
					obj.move_count[num] = 0;
					ans = 0;
					obj.ability_run[num] = false;
				}else {
					ans = -1;
				}
				
			}

				goto End;
				}

			default:{ans = 0;
				obj.ability_run[num] = false;

				break;
			}
			}


			// Every case jumps here with ans already set; the default case reaches it through
			// break.
			End:;
			return ans;
		}

		/// <summary>
		/// Returns the stage_collide value of the tile that is direct tiles below the object's
		/// centre tile, or -1 if that tile is empty or out of range.
		/// </summary>
		int Action_pratform_checker(int num,int direct){

		int ans;
        int pra_x,pra_y;
        bool kakunin;
        ans = -1;
        // Adding 16 before dividing by 32 finds the tile containing the object's centre. For
        // example, x = 100 gives 116/32 = 3.
        pra_x = ((int)obj.x[num] + 16)/32;
        pra_y = ((int)obj.y[num] + 16)/32;
        kakunin=false;
        // If the tile row or column plus direct falls below 0 or above 32*32, kakunin is set, the
        // array is not read, and the result is -1.
        if(pra_y + direct < 0){
        kakunin = true;
        }
        if(pra_y + direct > 32*32){
        kakunin = true;
        }
        if(pra_x + direct < 0){
        kakunin = true;
        }
        if(pra_x + direct > 32*32){
        kakunin = true;
        }

        if(!kakunin){
            // Only values of 1 or more are returned; a 0 value gives -1.
            if(st_data.stage_collide[pra_x,pra_y + direct] >= 1){
                ans = st_data.stage_collide[pra_x,pra_y + direct];
            }
        }
        
        return ans;
		}



	}

}
