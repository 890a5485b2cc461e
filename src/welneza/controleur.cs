/*
 * Polls the XNA gamepads for players 1 to 4 and the keyboard for player 1, and turns the raw state
 * into named events and left-stick values. Update handles one PlayerIndex per call: it ages that
 * player's held-input timers and raises connect or disconnect events when the pad's presence
 * changes. It then passes buttons, triggers, sticks and D-pad through CheckGamePadBoutons and
 * CheckGamePadDir and fills StickGaucheX and StickGaucheY. Gamepad input names start with the
 * player digit, so GamePadPressed and GamePadReleased can find the right timer map. Keyboard
 * handling runs only on the PlayerIndex.One call and keeps the previous KeyboardState in
 * player_kb1 to spot presses and releases.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System.Collections;
using System.Collections.Generic;

using System.Linq;

namespace welneza
{
        /// <summary>
        /// Per-player arrays have five slots so players 1 to 4 index them directly; the constructor
        /// never fills slot 0 of delaiTouche.
        /// </summary>
        public class controleur
        {
            public delegate void ConnectedManette(int playerIndex);

            public delegate void DisconnectedManette(int playerIndex);

            /// <summary>
            /// Button handlers receive the player digit followed by the input name, such as "2A" or
            /// "1lsUp".
            /// </summary>
            public delegate void BoutonPressed(string key);

            public delegate void BoutonDown(string key);

            public delegate void BoutonUp(string key);

            // Keyboard
            public delegate void KeyboardPressed(string key);

            /// <summary>
            /// Keyboard handlers receive the Keys enum name, such as "Left" or "A", with no player
            /// prefix; only player 1 gets keyboard events.
            /// </summary>
            public delegate void KeyboardDown(string key);

            public delegate void KeyboardUp(string key);


            /// <summary>
            /// Raised only when the connection state changes; pads already connected when the
            /// constructor runs raise no event.
            /// </summary>
            public event ConnectedManette ConnectedManetteEvent;
            /// <summary>
            /// Raised once when a pad flagged as connected is found missing; the flag then returns
            /// to 0, so later frames without the pad stay silent.
            /// </summary>
            public event DisconnectedManette DisconnectedManetteEvent;
            /// <summary>
            /// Fires on the first frame of a press and again each time the held timer passes 0.35
            /// s, giving auto-repeat; BoutonDownEvent fires only on the first frame.
            /// </summary>
            public event BoutonPressed BoutonPressedEvent;
            public event BoutonDown BoutonDownEvent;
            public event BoutonUp BoutonUpEvent;
            /// <summary>
            /// Fires on the first frame a key is down, because new keys start at 0.5 s, and again
            /// about every 0.35 s while the key is held.
            /// </summary>
            public event KeyboardPressed KeyboardPressedEvent;
            public event KeyboardDown KeyboardDownEvent;
            public event KeyboardUp KeyboardUpEvent;

            /// <summary>
            /// Maps each input name of a player to the seconds since it last fired a pressed event.
            /// An entry exists only while the input is held, so its presence means held and its
            /// absence means released.
            /// </summary>
            private Dictionary<string, float>[] delaiTouche = new Dictionary<string, float>[5];
            // 1 signifie que l entree utilisée est le gamepad, 0 le clavier

            private int[] player_controler_type = new int[5];

            /// <summary>
            /// Remembers which analog directions and triggers were past the 0.3 threshold last
            /// frame, so their release is reported once. Columns 0 to 7 hold lsDown, lsUp, lsLeft,
            /// lsRight, rsDown, rsUp, rsLeft and rsRight; column 8 holds RS and column 9 holds LS.
            /// </summary>
            private bool[,] PressedGpadDir = new bool[5,10];

            public int nbXboxGamepad;

            /// <summary>
            /// Horizontal left-stick value per player in -1..1, rebuilt on each Update call for
            /// that player; the D-pad or arrow keys force -1 or 1, otherwise the analog stick value
            /// is used.
            /// </summary>
            public float[] StickGaucheX = new float[5];

            /// <summary>
            /// Vertical counterpart, where the up direction gives 1 and the down direction gives -1
            /// for the D-pad and the arrow keys.
            /// </summary>
            public float[] StickGaucheY = new float[5];


            GameTime timeInGame;


            /// <summary>
            /// Creates timer maps for players 1 to 4 and records which pads are already connected,
            /// so the first Update raises no connect event for them.
            /// </summary>
            public controleur()
            {
                for (int i =1; i <= 4; i++)
                {
                    delaiTouche[i] = new Dictionary<string, float>();
                    GamePadState currentState = GamePad.GetState(GetPIPlayerNumber(i));
                    if (currentState.IsConnected)
                    {
                        player_controler_type[i] = 1;
                    }
                    else
                    {
                        player_controler_type[i] = 0;
                    }
                }

            }

            /// <summary>
            /// Only the player passed in is handled, so the caller must call this once for each
            /// player index every frame; timers of players not passed are not aged.
            /// </summary>
            public void Update(GameTime gameTime, PlayerIndex m_PlayerNumber)
            {
                timeInGame = gameTime;

                //en secondes
                float timeSinceLastUpdate = (float)gameTime.ElapsedGameTime.TotalSeconds;

                // PlayerIndex One to Four map to 1 to 4, which are the slots the constructor
                // filled.
                int iPlayerNumber = GetIntPlayerNumber(m_PlayerNumber);

         
                //on "synchonise" le delaitouche
                //dictionnaire qui gère les delaiTouche

                ICollection<string> Touches = delaiTouche[iPlayerNumber].Keys;
                // Ages every held input of this player before any checks, so an input added later
                // in this call keeps its start value until the next call.
                for (int i2 = 0; i2 < Touches.Count; i2++)
                {
                    // Example: a button stored at 0 and held at 60 frames per second gains about
                    // 0.0167 per call and passes 0.35 after roughly 21 calls, when GamePadPressed
                    // fires again and resets it.
                    delaiTouche[iPlayerNumber][Touches.ElementAt(i2)] += timeSinceLastUpdate;
                }

                GamePadState player_gp = GamePad.GetState(m_PlayerNumber);

                // A connected pad sets the flag to 1 and raises the connect event only on the
                // transition from 0.
                if (player_gp.IsConnected)
                {
                    if (player_controler_type[iPlayerNumber] == 0)
                    {
                        player_controler_type[iPlayerNumber] = 1;

                        if (ConnectedManetteEvent != null)
                        {
                            ConnectedManetteEvent(iPlayerNumber);
                        }
                    }

                    // The D-pad sets the axes first; up wins over down and left over right when
                    // both are held.
                    StickGaucheY[iPlayerNumber] = 0;
                    if (GamePad.GetState(m_PlayerNumber).DPad.Up == ButtonState.Pressed)
                    {
                        StickGaucheY[iPlayerNumber] = 1;
                    }
                    else
                    {
                        if (GamePad.GetState(m_PlayerNumber).DPad.Down == ButtonState.Pressed)
                        {
                            StickGaucheY[iPlayerNumber] = -1;
                        }

                    }
                    StickGaucheX[iPlayerNumber] = 0;
                    if (GamePad.GetState(m_PlayerNumber).DPad.Left == ButtonState.Pressed)
                    {
                        StickGaucheX[iPlayerNumber] = -1;
                    }
                    else
                    {
                        if (GamePad.GetState(m_PlayerNumber).DPad.Right == ButtonState.Pressed)
                        {
                            StickGaucheX[iPlayerNumber] = 1;
                        }

                    }




                    // Buttons are handled before the analog directions; both feed the same timer
                    // map through GamePadPressed and GamePadReleased.
                    CheckGamePadBoutons(GamePad.GetState(m_PlayerNumber).Buttons, iPlayerNumber);
                    CheckGamePadDir(GamePad.GetState(m_PlayerNumber).Triggers, GamePad.GetState(m_PlayerNumber).ThumbSticks, GamePad.GetState(m_PlayerNumber).DPad, iPlayerNumber);

                    // The analog stick value is used only when the D-pad left that axis at 0, so
                    // the D-pad overrides the stick.
                    if (StickGaucheX[iPlayerNumber] == 0) StickGaucheX[iPlayerNumber] = GamePad.GetState(m_PlayerNumber).ThumbSticks.Left.X;
                    if (StickGaucheY[iPlayerNumber] == 0) StickGaucheY[iPlayerNumber] = GamePad.GetState(m_PlayerNumber).ThumbSticks.Left.Y;

                }
                else
                {
                    //si la manette a ete deconnecté
                    if (player_controler_type[iPlayerNumber] == 1)
                    {
                        // Clearing the flag lets a later reconnection raise the connect event
                        // again.
                        player_controler_type[iPlayerNumber] = 0;

                        if (DisconnectedManetteEvent != null)
                        {
                            DisconnectedManetteEvent(iPlayerNumber);
                        }
                    }

                }

                // Keyboard input belongs only to player 1 and is read on the call for
                // PlayerIndex.One.
                if (iPlayerNumber == 1)
                {

                    if (m_PlayerNumber == PlayerIndex.One)
                    {
                        KeyboardState keyboard_player= Keyboard.GetState();
                       

                        // Without a pad the axis is cleared before the arrow keys are checked;
                        // with a pad the gamepad value stays unless an arrow key overrides it.
                        if (!player_gp.IsConnected) StickGaucheY[iPlayerNumber] = 0;
                        // As with the D-pad, Up wins over Down and Left over Right.
                        if (checkKeyboard(Keys.Up, keyboard_player, player_kb1))
                        {
                            StickGaucheY[iPlayerNumber] = 1;
                        }
                        else
                        {
                            if (checkKeyboard(Keys.Down, keyboard_player, player_kb1))
                            {
                                StickGaucheY[iPlayerNumber] = -1;
                            }

                        }
                        if (!player_gp.IsConnected) StickGaucheX[iPlayerNumber] = 0;
                        if (checkKeyboard(Keys.Left, keyboard_player, player_kb1))
                        {
                            StickGaucheX[iPlayerNumber] = -1;
                        }
                        else
                        {
                            if (checkKeyboard(Keys.Right, keyboard_player, player_kb1))
                            {
                                StickGaucheX[iPlayerNumber] = 1;
                            }

                        }

                        // Comparing the previous snapshot with the current one gives the keys
                        // released and newly pressed since the last PlayerIndex.One call. On the
                        // first call player_kb1 has no keys down, so every held key counts as
                        // newly pressed.
                        Keys[] oldPressedKeys = player_kb1.GetPressedKeys();
                        Keys[] newPressedKeys = keyboard_player.GetPressedKeys();
                        IEnumerable<Keys> deleted;
                        IEnumerable<Keys> added;
                        deleted = oldPressedKeys.Except(newPressedKeys);
                        added = newPressedKeys.Except(oldPressedKeys);
                        foreach (Keys key in deleted)
                        {

                            // A released key drops its timer and raises KeyboardUpEvent only if it
                            // had an entry.
                            if (delaiTouche[iPlayerNumber].ContainsKey(key.ToString()))
                            {
                                delaiTouche[iPlayerNumber].Remove(key.ToString());
                                if (KeyboardUpEvent != null)
                                {
                                    KeyboardUpEvent(key.ToString());
                                }


                            }
                        }
                        foreach (Keys key in added)
                        {

                            if (!delaiTouche[iPlayerNumber].ContainsKey(key.ToString()))
                            {
                                // New keys start at 0.5, above the 0.35 threshold, so keyPressed
                                // below fires KeyboardPressedEvent in this same call, right after
                                // KeyboardDownEvent.
                                delaiTouche[iPlayerNumber].Add(key.ToString(), 0.5f);
                            
                                if (KeyboardDownEvent != null)
                                {
                                    KeyboardDownEvent(key.ToString());
                                }


                            }
                        }

                        //en gros à chaque fois t’appuie sur une touche, la fonction est appelé
                        //en gros on s ’en fout de savoirs
                        //que la touche est maintenu enfoncé
                        foreach (Keys element in keyboard_player.GetPressedKeys())
                        {

                            // Every held key goes through the repeat check; its timer entry was
                            // created when the key first appeared in the added set. Because C#
                            // identifiers cannot begin with a digit, keyboard names never clash
                            // with the digit-prefixed gamepad names in the same map.
                            keyPressed(element.ToString());

                        }
                        // Saving the snapshot after all comparisons makes the next call compare
                        // against this frame.
                        player_kb1 = keyboard_player;
                    }
                }

            }

            /// <summary>
            /// Turns triggers and both thumbsticks into digital inputs with a 0.3 threshold per
            /// direction. GamePadPressed is called every frame while past the threshold, and
            /// GamePadReleased is called once when the value falls back, tracked by PressedGpadDir.
            /// Example: left stick X at 0.5 for player 2 sends "2lsRight"; at 0.1 on the next frame
            /// it sends a single release.
            /// </summary>
            private void CheckGamePadDir(GamePadTriggers Tg, GamePadThumbSticks TS, GamePadDPad DP, int m_PlayerNumber)
            {


                // In the names used here, LS is the left trigger (column 9) and RS the right
                // trigger (column 8).
                if (Tg.Left > 0.3)
                {
                    GamePadPressed(m_PlayerNumber + "LS");
                    PressedGpadDir[m_PlayerNumber,9] = true;
                }
                else
                {
                    if (PressedGpadDir[m_PlayerNumber,9])
                    {
                        GamePadReleased(m_PlayerNumber + "LS");
                        PressedGpadDir[m_PlayerNumber, 9] = false;
                    }
                }
                if (Tg.Right > 0.3)
                {
                    GamePadPressed(m_PlayerNumber + "RS");
                    PressedGpadDir[m_PlayerNumber, 8] = true;
                }
                else
                {
                    if (PressedGpadDir[m_PlayerNumber, 8])
                    {
                        GamePadReleased(m_PlayerNumber + "RS");
                        PressedGpadDir[m_PlayerNumber, 8] = false;
                    }
                }
                // An axis value cannot be above 0.3 and below -0.3 at once, so at most one
                // direction of each pair counts as pressed in a frame.
                if (TS.Right.X > 0.3)
                {
                    GamePadPressed(m_PlayerNumber + "rsRight");
                    PressedGpadDir[m_PlayerNumber, 7] = true;
                }
                else
                {
                    if (PressedGpadDir[m_PlayerNumber, 7])
                    {
                        GamePadReleased(m_PlayerNumber + "rsRight");
                        PressedGpadDir[m_PlayerNumber, 7] = false;
                    }
                }
                if (TS.Right.X < -0.3)
                {
                    GamePadPressed(m_PlayerNumber + "rsLeft");
                    PressedGpadDir[m_PlayerNumber, 6] = true;
                }
                else
                {
                    if (PressedGpadDir[m_PlayerNumber, 6])
                    {
                        GamePadReleased(m_PlayerNumber + "rsLeft");
                        PressedGpadDir[m_PlayerNumber, 6] = false;
                    }
                }
                if (TS.Right.Y > 0.3)
                {
                    GamePadPressed(m_PlayerNumber + "rsUp");
                    PressedGpadDir[m_PlayerNumber, 5] = true;
                }
                else
                {
                    if (PressedGpadDir[m_PlayerNumber, 5])
                    {
                        GamePadReleased(m_PlayerNumber + "rsUp");
                        PressedGpadDir[m_PlayerNumber, 5] = false;
                    }
                }
                if (TS.Right.Y < -0.3)
                {
                    GamePadPressed(m_PlayerNumber + "rsDown");
                    PressedGpadDir[m_PlayerNumber, 4] = true;
                }
                else
                {
                    if (PressedGpadDir[m_PlayerNumber, 4])
                    {
                        GamePadReleased(m_PlayerNumber + "rsDown");
                        PressedGpadDir[m_PlayerNumber, 4] = false;
                    }
                }
                if (TS.Left.X > 0.3)
                {
                    GamePadPressed(m_PlayerNumber + "lsRight");
                    PressedGpadDir[m_PlayerNumber, 3] = true;
                }
                else
                {
                    if (PressedGpadDir[m_PlayerNumber, 3])
                    {
                        GamePadReleased(m_PlayerNumber + "lsRight");
                        PressedGpadDir[m_PlayerNumber, 3] = false;
                    }
                }
                if (TS.Left.X < -0.3)
                {
                    GamePadPressed(m_PlayerNumber + "lsLeft");
                    PressedGpadDir[m_PlayerNumber, 2] = true;
                }
                else
                {
                    if (PressedGpadDir[m_PlayerNumber, 2])
                    {
                        GamePadReleased(m_PlayerNumber + "lsLeft");
                        PressedGpadDir[m_PlayerNumber, 2] = false;
                    }
                }
                if (TS.Left.Y > 0.3)
                {
                    GamePadPressed(m_PlayerNumber + "lsUp");
                    PressedGpadDir[m_PlayerNumber, 1] = true;
                }
                else
                {
                    if (PressedGpadDir[m_PlayerNumber, 1])
                    {
                        GamePadReleased(m_PlayerNumber + "lsUp");
                        PressedGpadDir[m_PlayerNumber, 1] = false;
                    }
                }
                if (TS.Left.Y < -0.3)
                {
                    GamePadPressed(m_PlayerNumber + "lsDown");
                    PressedGpadDir[m_PlayerNumber, 0] = true;
                }
                else
                {
                    if (PressedGpadDir[m_PlayerNumber, 0])
                    {
                        GamePadReleased(m_PlayerNumber + "lsDown");
                        PressedGpadDir[m_PlayerNumber, 0] = false;
                    }
                }



                // The D-pad has no tracking flag. A released D-pad calls GamePadReleased every
                // frame, which does nothing unless the name is still in the timer map; ButtonState
                // has only Pressed and Released, so one branch always runs.
                if (DP.Down == ButtonState.Pressed)
                {
                    GamePadPressed(m_PlayerNumber + "dpDown");

                }
                else if (DP.Down == ButtonState.Released)
                {
                    GamePadReleased(m_PlayerNumber + "dpDown");
                }


                if (DP.Up == ButtonState.Pressed)
                {
                    GamePadPressed(m_PlayerNumber + "dpUp");

                }
                else if (DP.Up == ButtonState.Released)
                {
                    GamePadReleased(m_PlayerNumber + "dpUp");
                }


                if (DP.Right == ButtonState.Pressed)
                {
                    GamePadPressed(m_PlayerNumber + "dpRight");

                }
                else if (DP.Right == ButtonState.Released)
                {
                    GamePadReleased(m_PlayerNumber + "dpRight");
                }


                if (DP.Left == ButtonState.Pressed)
                {
                    GamePadPressed(m_PlayerNumber + "dpLeft");

                }
                else if (DP.Left == ButtonState.Released)
                {
                    GamePadReleased(m_PlayerNumber + "dpLeft");
                }

            }

            /// <summary>
            /// Sends each of the eleven buttons to GamePadPressed or GamePadReleased under the
            /// player digit plus the button name, for example "1Start"; release calls repeat every
            /// frame but act only on a held entry.
            /// </summary>
            private void CheckGamePadBoutons(GamePadButtons btns, int m_PlayerNumber)
            {


                if (btns.A == ButtonState.Pressed)
                {
                    GamePadPressed(m_PlayerNumber + "A");

                }
                else if (btns.A == ButtonState.Released)
                {
                    GamePadReleased(m_PlayerNumber + "A");
                }


                if (btns.B == ButtonState.Pressed)
                {
                    GamePadPressed(m_PlayerNumber + "B");

                }
                else if (btns.B == ButtonState.Released)
                {
                    GamePadReleased(m_PlayerNumber + "B");
                }



                if (btns.X == ButtonState.Pressed)
                {
                    GamePadPressed(m_PlayerNumber + "X");

                }
                else if (btns.X == ButtonState.Released)
                {
                    GamePadReleased(m_PlayerNumber + "X");
                }



                if (btns.Y == ButtonState.Pressed)
                {
                    GamePadPressed(m_PlayerNumber + "Y");

                }
                else if (btns.Y == ButtonState.Released)
                {
                    GamePadReleased(m_PlayerNumber + "Y");
                }




                if (btns.Back == ButtonState.Pressed)
                {
                    GamePadPressed(m_PlayerNumber + "Back");

                }
                else if (btns.Back == ButtonState.Released)
                {
                    GamePadReleased(m_PlayerNumber + "Back");
                }



                if (btns.Start == ButtonState.Pressed)
                {
                    GamePadPressed(m_PlayerNumber + "Start");

                }
                else if (btns.Start == ButtonState.Released)
                {
                    GamePadReleased(m_PlayerNumber + "Start");
                }



                if (btns.BigButton == ButtonState.Pressed)
                {
                    GamePadPressed(m_PlayerNumber + "BigButton");

                }
                else if (btns.BigButton == ButtonState.Released)
                {
                    GamePadReleased(m_PlayerNumber + "BigButton");
                }


                if (btns.LeftShoulder == ButtonState.Pressed)
                {
                    GamePadPressed(m_PlayerNumber + "LeftShoulder");

                }
                else if (btns.LeftShoulder == ButtonState.Released)
                {
                    GamePadReleased(m_PlayerNumber + "LeftShoulder");
                }


                if (btns.LeftStick == ButtonState.Pressed)
                {
                    GamePadPressed(m_PlayerNumber + "LeftStick");

                }
                else if (btns.LeftStick == ButtonState.Released)
                {
                    GamePadReleased(m_PlayerNumber + "LeftStick");
                }

                if (btns.RightShoulder == ButtonState.Pressed)
                {
                    GamePadPressed(m_PlayerNumber + "RightShoulder");

                }
                else if (btns.RightShoulder == ButtonState.Released)
                {
                    GamePadReleased(m_PlayerNumber + "RightShoulder");
                }


                if (btns.RightStick == ButtonState.Pressed)
                {
                    GamePadPressed(m_PlayerNumber + "RightStick");

                }
                else if (btns.RightStick == ButtonState.Released)
                {
                    GamePadReleased(m_PlayerNumber + "RightStick");
                }
            }

            /// <summary>
            /// Finds the player from the first character of the name; the entry is removed and
            /// BoutonUpEvent raised only when the input was held, so repeated releases are silent.
            /// </summary>
            private void GamePadReleased(string key)
            {
                int i = GetIntPlayerNumber(key);

                if (delaiTouche[i].ContainsKey(key))
                {
                    delaiTouche[i].Remove(key);
                    if (BoutonUpEvent != null)
                    {
                        BoutonUpEvent(key);
                    }


                }

            }
            /// <summary>
            /// On the first press there is no entry yet, so the Pressed and Down events fire and
            /// the timer starts at 0. While the input is held and Update has aged the timer past
            /// 0.35 s, Pressed fires again and the timer resets, so a held input repeats about
            /// every 0.35 s plus up to one frame.
            /// </summary>
            private void GamePadPressed(string key)
            {
                int indexplayerNumber = GetIntPlayerNumber(key);
                if (!(delaiTouche[indexplayerNumber].ContainsKey(key)))
                {
                    //on evite que l’evenement soit appelé à chaque tick du jeu
                    if (BoutonPressedEvent!= null)
                    {
                        BoutonPressedEvent(key);
                    }
                    if (BoutonDownEvent != null)
                    {
                        BoutonDownEvent(key);
                    }


                    delaiTouche[indexplayerNumber].Add(key, 0);
                }
                else
                {
                    if (delaiTouche[indexplayerNumber][key] > 0.35f)
                    {
                        if (BoutonPressedEvent != null)
                        {
                            BoutonPressedEvent(key);
                        }
                        delaiTouche[indexplayerNumber][key] = 0;
                    }
                }

            }

            /// <summary>
            /// Keyboard repeat check, always on player 1's map; the indexer throws
            /// KeyNotFoundException for a key with no entry, and Update adds new keys before
            /// calling it.
            /// </summary>
            private void keyPressed(string key)
            {
                if (delaiTouche[1][key] > 0.35f)
                {
                    if (KeyboardPressedEvent != null)
                    {
                        KeyboardPressedEvent(key);
                    }
                    delaiTouche[1][key] = 0;
                }
            }

            /// <summary>
            /// Keyboard snapshot from the previous PlayerIndex.One call; it starts as the default
            /// state with no keys down.
            /// </summary>
            private KeyboardState player_kb1;

            /// <summary>
            /// Returns whether the key is down now. If the key was down before but is up now, a
            /// one-character key name whose lowercase form is in player 1's map gets its timer set
            /// to 0.5. The arrow keys Update passes have longer names, so for those calls only the
            /// returned value matters.
            /// </summary>
            private bool checkKeyboard(Keys key, KeyboardState newState, KeyboardState oldState)
            {
            
                if (newState.IsKeyDown(key))
                {
                    return true;

                }
                else
                {

                    if (oldState.IsKeyDown(key) && key.ToString().Length == 1 && delaiTouche[1].ContainsKey(key.ToString().ToLower()) == true)
                    {
                        delaiTouche[1][key.ToString().ToLower()] = 0.5f;
                        
                    }
                }

                return false;
            }

            /// <summary>
            /// Same down test without the release side effect; oldState is not consulted.
            /// </summary>
            private bool checkKeyboardDown(Keys key, KeyboardState newState, KeyboardState oldState)
            {
                if (newState.IsKeyDown(key))
                {
                    return true;

                }
                return false;
            }

            /// <summary>
            /// Any value other than One to Four gives 0, a slot whose timer map is never created.
            /// </summary>
            private int GetIntPlayerNumber(PlayerIndex m_PlayerNumber)
            {
               

                if (m_PlayerNumber == PlayerIndex.One) { return 1; }
                if (m_PlayerNumber == PlayerIndex.Two) { return 2; }
                if (m_PlayerNumber == PlayerIndex.Three) { return 3; }
                if (m_PlayerNumber == PlayerIndex.Four) { return 4; }
                return 0;

            }

            /// <summary>
            /// Reads the player from the first character of an input name, so "3lsUp" gives 3.
            /// Every name built in CheckGamePadBoutons and CheckGamePadDir starts with a digit; a
            /// name starting with anything else makes Convert.ToInt16 throw FormatException.
            /// </summary>
            private int GetIntPlayerNumber(string key)
            {
                return Convert.ToInt16( key.Substring(0, 1));
            }

            /// <summary>
            /// Convert an Int into a PlayerIndex XNA enumerator.
            /// </summary>
            public static PlayerIndex GetPIPlayerNumber(int m_PlayerNumber)
            {
                if (m_PlayerNumber == 1) { return PlayerIndex.One; }
                if (m_PlayerNumber == 2) { return PlayerIndex.Two; }
                if (m_PlayerNumber == 3) { return PlayerIndex.Three; }
                if (m_PlayerNumber == 4) { return PlayerIndex.Four; }
                // Any number outside 1 to 4, including 0, falls back to PlayerIndex.One.
                return PlayerIndex.One;
                                    
            }
        }
}
