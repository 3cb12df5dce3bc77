using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;



#if UNITY_PS4
using UnityEngine.PS4;
#endif


public partial class FrontEndGUI : MonoBehaviour {

   
    void Update() {

        if( gameData.pauseGameForOverlay )
            return;


        bool leftPressed = false, rightPressed = false, upPressed = false, downPressed = false, backPressed = false, enterPressed = false;

        if( animTimer < int.MaxValue )
            animTimer++;
        else
            animTimer = 0;

        if( ( gameData.menuStack[ gameData.menuStackDepth ] == Menu.KeyboardSetupMenu && keyboardSetup.gameObject.activeSelf && keyboardSetup.editingKey ) ||
            ( gameData.menuStack[ gameData.menuStackDepth ] == Menu.GamepadSetupMenu && gamepadSetup.gameObject.activeSelf && gamepadSetup.editingButtonOrAxis ) ) {

            backPressed |= Input.GetKeyDown( KeyCode.Escape );
            backPressed |= WasBackButtonPressedWithMouseOrTouch();

            for( int playerIndex = 0; playerIndex < GameData.maxPlayers; playerIndex++ ) {
                if( GameData.players[ playerIndex ].inputType > InputManager.InputType.Keyboard )
                    backPressed |= inputManager.GetButtonDown( InputManager.Button.B, (Player.Index)playerIndex ) || inputManager.GetButtonDown( InputManager.Button.Back, (Player.Index)playerIndex );
            }

            if( backPressed) {
                if( keyboardSetup.editingKey ) {
                    keyboardSetup.editingKey = false;
                    return;
                }

                if( gamepadSetup.editingButtonOrAxis ) {
                    gamepadSetup.editingButtonOrAxis = false;
                    return;
                }
            }

        } else {
            leftPressed |= Input.GetKeyDown( KeyCode.LeftArrow );
            rightPressed |= Input.GetKeyDown( KeyCode.RightArrow );
            upPressed |= Input.GetKeyDown( KeyCode.UpArrow );
            downPressed |= Input.GetKeyDown( KeyCode.DownArrow );
            backPressed |= Input.GetKeyDown( KeyCode.Escape );
            enterPressed |= Input.GetKeyDown( KeyCode.Return );

            backPressed |= WasBackButtonPressedWithMouseOrTouch();

            for(int playerIndex = 0 ; playerIndex < GameData.maxPlayers ; playerIndex++ ) {
                if( GameData.players[ playerIndex ].inputType > InputManager.InputType.Keyboard ) {
                    leftPressed |= inputManager.GetButtonDown( InputManager.Button.DpadLeft, (Player.Index)playerIndex ) || inputManager.GetButtonDown( InputManager.Button.LSLeft, (Player.Index)playerIndex );
                    rightPressed |= inputManager.GetButtonDown( InputManager.Button.DpadRight, (Player.Index)playerIndex ) || inputManager.GetButtonDown( InputManager.Button.LSRight, (Player.Index)playerIndex );
                    upPressed |= inputManager.GetButtonDown( InputManager.Button.DpadUp, (Player.Index)playerIndex ) || inputManager.GetButtonDown( InputManager.Button.LSUp, (Player.Index)playerIndex );
                    downPressed |= inputManager.GetButtonDown( InputManager.Button.DpadDown, (Player.Index)playerIndex ) || inputManager.GetButtonDown( InputManager.Button.LSDown, (Player.Index)playerIndex );
                    backPressed |= inputManager.GetButtonDown( InputManager.Button.B, (Player.Index)playerIndex ) || inputManager.GetButtonDown( InputManager.Button.Back, (Player.Index)playerIndex );
                    enterPressed |= inputManager.GetButtonDown( InputManager.Button.A, (Player.Index)playerIndex ) || inputManager.GetButtonDown( InputManager.Button.Start, (Player.Index)playerIndex );
                }
            }
        }



        theCamera.orthographicSize = (float)theCamera.pixelHeight / (float)( gameData.pixelScaleGlobal * 2 );
        buttonWidth = gameData.pixelScaleGlobal * 140;
        buttonWidthLong = buttonWidth * 3 / 2;
        buttonHeight = gameData.pixelScaleGlobal * ( 16 + (int)( 8.0f / theCamera.aspect ) );
        buttonGap = buttonHeight * 6 / 5;



        if(isLoading ) {
            if( playReplayOnTempDataUpdate && GameData.replayTempDataJustUpdated ) {
                playReplayOnTempDataUpdate = false;
                GameData.replayTempDataJustUpdated = false;
                gameData.playDemoOnGameEngineLoad = false;
                gameData.returnToFrontEndViaTitleScreen = false;
                if( gameData.IsReplayTempDataValid() ) {
                    gameData.playReplayOnGameEngineLoad = true;
                    gameData.LoadGameLevelFromReplayTempData();
                }
                else {
                    gameData.playReplayOnGameEngineLoad = false;
                    isLoading = false;
                }

                return;
            }

            if( backPressed ) {
                playReplayOnTempDataUpdate = false;
                GameData.replayTempDataJustUpdated = false;
                gameData.playDemoOnGameEngineLoad = false;
                gameData.playReplayOnGameEngineLoad = false;
                gameData.returnToFrontEndViaTitleScreen = false;
                isLoading = false;
            }
        }



        if( !isLoading ) {
            if( gameData.menuStack[ gameData.menuStackDepth ] == Menu.MainMenu || gameData.menuStack[ gameData.menuStackDepth ] == Menu.PlayerSetupMenu )
                CheckForMatchFourGameStart();


            if(Input.GetKeyDown(KeyCode.F9)) {
                if(gameData.LoadReplayTempData(GameData.GetSaveDirectoryPath()+"UserReplay.rpl")) {
                    isLoading = true;
                    gameData.playDemoOnGameEngineLoad = false;
                    gameData.playReplayOnGameEngineLoad = true;
                    gameData.returnToFrontEndViaTitleScreen = false;
                    gameData.LoadGameLevelFromReplayTempData();
                }
            }
        }



        if( !isLoading && gameData.menuStack[ gameData.menuStackDepth ] == Menu.PlayerSetupMenu && UpdateForPlayerSetupMenu() )
            return;


        if( !isLoading && gameData.menuStack[ gameData.menuStackDepth ] == Menu.PlayerHandicapMenu && UpdateForPlayerHandicapMenu() )
            return;



        if(!isLoading) {
            switch(gameData.menuStack[gameData.menuStackDepth] ) {
                case Menu.MainMenu:

                if(enterPressed ) {
                    int menuItem = gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ];
                    switch(menuItem ) {
                        case 0:
                        MenuStartGamePressed();
                        break;

                        case 1:
                        MenuRecordsPressed();
                        break;

                        case 2:
                        MenuOptionsPressed();
                        break;

                        case 3:
                        MenuHelpPressed();
                        break;

                        case 4:
                        MenuCreditsPressed();
                        break;

#if !UNITY_WEBGL && !UNITY_STANDALONE_OSX && !UNITY_SWITCH && !UNITY_PS4 && !UNITY_XBOXONE
                        case 5:
                        MenuQuitPressed();
                        break;
#endif
                    }
                }

                break;

                case Menu.RecordsLocalOrOnlineMenu:
                if( enterPressed ) {
                    int menuItem = gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ];
                    switch( menuItem ) {
                        case 0:
                        MenuLocalRecordsPressed();
                        break;

                        case 1:
                        MenuOnlineRecordsPressed();
                        break;

                        case 2:
                        MenuAchievementsPressed( false );
                        break;
                    }
                }
                break;

            

                case Menu.RecordsGameModeMenu:
                if( enterPressed ) {
                    int menuItem = gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ];
                    switch( menuItem ) {
                        case 0:
                        MenuMissionRecordsPressed();
                        break;

                        case 1:
                        MenuRaceRecordsPressed();
                        break;

                        case 2:
                        MenuClearRecordsPressed();
                        break;
                    }
                }
                break;

                case Menu.RecordsLevelSetMenu:
                if( enterPressed ) {
                    int index = 0;
                    int menuItem = gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ];
                    for( int i = 0 ; i < 4 ; i++ ) {
                        if( GameData.levelSetIsSupportedInGameMode[ (int)gameData.gameSetupFrontEnd.gameMode ][ i ] ) {
                            if( index == menuItem ) {
                                MenuRecordsLevelSetSet( (LevelSet)i );
                                break;
                            }

                            index++;
                        }
                    }
                }
                break;


                case Menu.RecordsOverallAndRunningMissionRecordMenu:
                if( enterPressed ) {
                    int menuItem = gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ];
                    if( menuItem == 0 ) {
                        MenuRecordsGameModeSet( GameMode.MissionCoop );
                    }
                    else if( menuItem == 1 ) {
                        if( gameData.showLeaderboard && gameData.showOverallLeaderboard ) {
                            gameData.showOverallLeaderboard = false;
                            SetMapThumbnailAndRecordAndLeaderboard();
                            PlayButtonClick();
                        } else {
                            if( !gameData.showLeaderboard )
                                gameData.showOverallLeaderboard = true;
                            MenuToggleLeaderboard();
                        }
                    }
                    else
                        PushMenu( Menu.RecordsClearRunningRecordConfirmationMenu );
                }
                break;

                case Menu.RecordsMissionRecordMenu:
                if( enterPressed ) {
                    int menuItem = gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ];

                    if( menuItem == 0 )
                        MenuLevelIncrement();
                    else if( menuItem == 1 )
                        MenuToggleLeaderboard();
                    else if( menuItem == 2 )
                        PushMenu( Menu.RecordsClearRecordConfirmationMenu );
                }

                if( leftPressed )
                    MenuLevelDecrement();

                if( rightPressed )
                    MenuLevelIncrement();

                break;

                case Menu.RecordsRaceRecordMenu:
                if( enterPressed ) {
                    int menuItem = gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ];

                    if( menuItem == 0 )
                        MenuLevelIncrement();
                    else if( menuItem == 1 )
                        MenuToggleLeaderboard();
                    else if( menuItem == 2 )
                        PushMenu( Menu.RecordsClearRecordConfirmationMenu );
                }

                if( leftPressed )
                    MenuLevelDecrement();

                if( rightPressed )
                    MenuLevelIncrement();
                break;

                case Menu.RecordsClearRecordsMenu:
                if( enterPressed ) {
                    int menuItem = gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ];
                    switch( menuItem ) {
                        case 0:
                        MenuBackPressed();
                        break;

                        case 1:
                        MenuClearAllMissionRecordsPressed();
                        break;

                        case 2:
                        MenuClearAllRaceRecordsPressed();
                        break;
                    }
                }
                break;

                case Menu.RecordsClearRecordConfirmationMenu:
                if( enterPressed ) {
                    int menuItem = gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ];
                    switch( menuItem ) {
                        case 0:
                        MenuBackPressed();
                        break;

                        case 1:
                        MenuClearRecordPressed( true );
                        PopMenu();
                        gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ] = 0;
                        break;

                        case 2:
                        MenuClearRecordPressed( false );
                        PopMenu();
                        gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ] = 0;
                        break;
                    }
                }
                break;

                case Menu.RecordsClearRunningRecordConfirmationMenu:
                if( enterPressed ) {
                    int menuItem = gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ];
                    switch( menuItem ) {
                        case 0:
                        MenuBackPressed();
                        break;

                        case 1:
                        MenuClearRunningRecordPressed( true );
                        PopMenu();
                        gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ] = 0;
                        break;

                        case 2:
                        MenuClearRunningRecordPressed( false );
                        PopMenu();
                        gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ] = 0;
                        break;
                    }
                }
                break;

                case Menu.AchievementsMenu:
                break;

                case Menu.OptionsMenu:

                if( enterPressed || leftPressed || rightPressed ) {
                    int menuItem = gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ];
                    switch( menuItem ) {
                        case 0:
                        MenuOptionsSoundEffectsPressed();
                        break;

                        case 1:
                        if( leftPressed )
                            MenuOptionsMusicSettingDecrement();
                        else
                            MenuOptionsMusicSettingIncrement();
                        break;

                        case 2:
                        if( leftPressed )
                            MenuOptionsReplaySaveSettingDecrement();
                        else
                            MenuOptionsReplaySaveSettingIncrement();
                        break;

                        case 3:
                        MenuOptionsOneRecordEntryPerGamerTagPressed();
                        break;

                        case 4:
                        MenuOptionsAnyPlayerReportsOnlineRecordPressed();
                        break;

                        case 5:
                        MenuOptionsEdgeMarkersPressed();
                        break;

                        case 6:
                        if( leftPressed )
                            MenuOptionsDecrementLookAhead();
                        else
                            MenuOptionsIncrementLookAhead();
                        break;
                    

                        case 7:
                        if( enterPressed )
                            MenuOptionsKeyboardSetupPressed();
                        break;

                        case 8:
                        if( enterPressed )
                            MenuOptionsVideoOptionsPressed();
                        break;
                    }
                }
                break;

                case Menu.GamepadSetupMenu:
                if( enterPressed ) {

                }
                break;


                case Menu.KeyboardSetupMenu:
                if( enterPressed ) {
                    if( gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ] < keyboardSetup.numKeys ) {
                        if( !keyboardSetup.editingKey )
                            keyboardSetup.EditKeyIndex( gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ] );
                    } else
                        inputManager.ResetKeyboardButtonsToDefault();
                    PlayButtonClick();
                } else {
                    int menuItem = gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ];
                    if( keyboardSetup.editingKey && Input.anyKeyDown && !Input.GetKeyDown( KeyCode.Escape ) && menuItem < keyboardSetup.numKeys ) {
                        foreach( KeyCode value in Enum.GetValues( typeof( KeyCode ) ) ) {
                            if( Input.GetKeyDown( value ) && value < KeyCode.JoystickButton0 ) {
                                keyboardSetup.SetKeyCodeForKeyIndex( menuItem, value );
                                PlayButtonClick();
                                break;
                            }
                        }
                    }
                }
                break;



                case Menu.VideoOptionsMenu:
                if( enterPressed || leftPressed || rightPressed ) {
                    int menuItem = gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ];
                    switch( menuItem ) {
                        case 0:
                        if( leftPressed )
                            MenuVideoOptionsResolutionDecrement();
                        else
                            MenuVideoOptionsResolutionIncrement();
                        break;

#if !UNITY_WEBGL && !UNITY_SWITCH && !UNITY_PS4 && !UNITY_XBOXONE
                        case 1:
                        MenuVideoOptionsToggleFullscreenPressed();
                        break;

                        case 2:
                        if( leftPressed )
                            MenuVideoOptionsOverscanDecrement();
                        else
                            MenuVideoOptionsOverscanIncrement();
                        break;
#endif
                    }
                }


                break;

                case Menu.HelpMenu:
                break;

                case Menu.CreditsMenu:
                break;

#if !UNITY_WEBGL && !UNITY_STANDALONE_OSX && !UNITY_SWITCH && !UNITY_PS4 && !UNITY_XBOXONE
                case Menu.QuitConfirmationMenu:
                if( enterPressed ) {
                    int menuItem = gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ];
                    switch( menuItem ) {
                        case 0:
                        MenuBackPressed();
                        break;

                        case 1:
                        MenuQuitConfirmationPressed();
                        break;
                    }
                }
                break;
#endif

                case Menu.NumPlayersMenu:
                if( enterPressed ) {
                    int menuItem = gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ];
                    switch( menuItem ) {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                        gameData.gameSetupFrontEnd.numPlayers = gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ] + 1;
                        MenuNumPlayersPressed();
                        break;
                    }
                }
                break;


                case Menu.PlayerSetupMenu:
                if( enterPressed ) {

                }
                break;

                case Menu.GameModeMenu:
                if( enterPressed ) {
                    if( showingRestrictedGameModesOnGameModeMenu ) {
                        if( gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ] == 0 )
                            MenuGameModeSet( GameMode.MissionCoop );
                        else
                            MenuGameModeSet( GameMode.Race );
                    } else
                        MenuGameModeSet( (GameMode)gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ] );
                }
                break;


                case Menu.LevelSetMenu:
                if( enterPressed ) {
                    int index = 0;
                    int menuItem = gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ];
                    for( int i = 0 ; i < 4 ; i++ ) {
                        if( GameData.levelSetIsSupportedInGameMode[ (int)gameData.gameSetupFrontEnd.gameMode ][ i ] ) {
                            if( index == menuItem ) {
                                MenuLevelSetSet( (LevelSet)i );
                                break;
                            }

                            index++;
                        }
                    }
                }
                break;

                case Menu.LevelMenu:
                if( enterPressed ) {

                    bool levelLockedForDemoVersion = gameData.LevelIsLockedForDemoVersion( gameData.gameSetupFrontEnd.levelSet, gameData.gameSetupFrontEnd.levelIndex );
                    bool levelLockedDueToCompletion = gameData.LevelIsLockedDueToCompletionLevel( gameData.gameSetupFrontEnd.gameMode, gameData.gameSetupFrontEnd.levelSet, gameData.gameSetupFrontEnd.levelIndex );

                    int menuItem = gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ];

                    if( menuItem == 0 )
                        MenuLevelIncrement();
                    else if( menuItem == 1 ) {
                        switch( gameData.gameSetupFrontEnd.gameMode ) {
                            case GameMode.MissionCoop:
                            MenuToggleLeaderboard();
                            break;

                            case GameMode.MissionVersus:
                            if( levelLockedForDemoVersion )
                                MenuUnlockFullGamePressed();
                            else if( levelLockedDueToCompletion ) {

#if !UNITY_WEBGL
                                if( gameData.soundEffectsOn )
                                    audioSourceSoundFX.PlayOneShot( audioLevelIsLocked );
#endif
                            } else
                                PushMenu( Menu.GameOptionsMenu );
                            break;

                            case GameMode.Race:
                            MenuNumLapsIncrement();
                            break;

#if !UNITY_WEBGL
                            case GameMode.Dogfight:
                            MenuNumLivesIncrement();
                            break;

                            case GameMode.PodHunter:
                            MenuNumPodsToCollectIncrement();
                            break;
#endif
                        }
                    } else if( menuItem == 2 ) {
                        switch( gameData.gameSetupFrontEnd.gameMode ) {
                            case GameMode.MissionCoop:
                            if( levelLockedForDemoVersion )
                                MenuUnlockFullGamePressed();
                            else if( levelLockedDueToCompletion ) {
#if !UNITY_WEBGL
                                if( gameData.soundEffectsOn )
                                    audioSourceSoundFX.PlayOneShot( audioLevelIsLocked );
#endif
                            } else
                                MenuLoadLevelPressed();
                            break;

                            case GameMode.Race:
                            if( gameData.gameSetupFrontEnd.numLapsInRace == GameData.numLapsInRaceForRecords )
                                MenuToggleLeaderboard();
                            else if( levelLockedForDemoVersion )
                                MenuUnlockFullGamePressed();
                            else if( levelLockedDueToCompletion ) {
#if !UNITY_WEBGL
                                if( gameData.soundEffectsOn )
                                    audioSourceSoundFX.PlayOneShot( audioLevelIsLocked );
#endif
                            } else
                                PushMenu( Menu.GameOptionsMenu );
                            break;

                            default:
                            if( levelLockedForDemoVersion )
                                MenuUnlockFullGamePressed();
                            else if( levelLockedDueToCompletion ) {
#if !UNITY_WEBGL
                                if( gameData.soundEffectsOn )
                                    audioSourceSoundFX.PlayOneShot( audioLevelIsLocked );
#endif
                            } else
                                PushMenu( Menu.GameOptionsMenu );
                            break;
                        }

                    } else if( menuItem == 3 ) {
                        if( levelLockedForDemoVersion )
                            MenuUnlockFullGamePressed();
                        else if( levelLockedDueToCompletion ) {
#if !UNITY_WEBGL
                            if( gameData.soundEffectsOn )
                                audioSourceSoundFX.PlayOneShot( audioLevelIsLocked );
#endif
                        } else
                            PushMenu( Menu.GameOptionsMenu );
                    }
                }



                if( leftPressed ) {
                    int menuItem = gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ];
                    switch( menuItem ) {
                        case 1:
                        switch( gameData.gameSetupFrontEnd.gameMode ) {
                            case GameMode.MissionCoop:
                            MenuLevelDecrement();
                            break;

                            case GameMode.MissionVersus:
                            MenuLevelDecrement();
                            break;

                            case GameMode.Race:
                            MenuNumLapsDecrement();
                            break;

#if !UNITY_WEBGL
                            case GameMode.Dogfight:
                            MenuNumLivesDecrement();
                            break;

                            case GameMode.PodHunter:
                            MenuNumPodsToCollectDecrement();
                            break;
#endif
                        }
                        break;

                        case 2:
                        if( gameData.gameSetupFrontEnd.gameMode == GameMode.Race ) {
                            if( gameData.gameSetupFrontEnd.numLapsInRace != GameData.numLapsInRaceForRecords )
                                gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ]--;
                            else
                                MenuLevelDecrement();
                        }
                        else
                            MenuLevelDecrement();
                        break;

                        case 3:
                        gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ]--;
                        break;

                        default:
                        MenuLevelDecrement();
                        break;
                    }
                }

                if( rightPressed ) {
                    int menuItem = gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ];
                    switch( menuItem ) {
                        case 1:
                        switch( gameData.gameSetupFrontEnd.gameMode ) {
                            case GameMode.MissionCoop:
                            MenuLevelIncrement();
                            break;

                            case GameMode.MissionVersus:
                            MenuLevelIncrement();
                            break;

                            case GameMode.Race:
                            MenuNumLapsIncrement();
                            break;

#if !UNITY_WEBGL
                            case GameMode.Dogfight:
                            MenuNumLivesIncrement();
                            break;

                            case GameMode.PodHunter:
                            MenuNumPodsToCollectIncrement();
                            break;
#endif
                        }
                        break;

                        case 2:
                        if( gameData.gameSetupFrontEnd.gameMode == GameMode.Race ) {
                            if( gameData.gameSetupFrontEnd.numLapsInRace == GameData.numLapsInRaceForRecords )
                                gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ]++;
                        } else
                            MenuLevelIncrement();
                        break;

                        case 3:
                        MenuLevelIncrement();
                        break;

                        default:
                        MenuLevelIncrement();
                        break;
                    }
                }
                break;

                case Menu.GameOptionsMenu:
                if( enterPressed || leftPressed || rightPressed ) {
                    int menuItem = gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ];
                    switch( menuItem ) {
                        case 0:
                        if( enterPressed )
                            MenuLoadLevelPressed();
                        break;


                        case 1:
                        if( leftPressed )
                            MenuGameOptionsEnemiesSettingDecrement();
                        else
                            MenuGameOptionsEnemiesSettingIncrement();
                        break;

                        case 2:
                        MenuGameOptionsWeaponsPressed();
                        break;

                        case 3:
                        MenuGameOptionsPodsPressed();
                        break;

                        case 4:
                        MenuGameOptionsCollisionsPressed();
                        break;

                        case 5:
                        MenuGameOptionsHandicapsPressed();
                        break;
                    }
                }
                break;


                case Menu.PlayerHandicapMenu:
                if( enterPressed ) {

                }
                break;


                case Menu.UnlockFullGameMenu:

#if !UNITY_PS4 && !UNITY_XBOXONE
                if( enterPressed ) {
                    switch( gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ] ) {
                        case 0:
#if UNITY_IOS
                        if( srLogoBottomLeft != null )
                            MenuGotoURLWelsaVanWebsite_DemoVersion();
                         else
                            MenuGotoURLAppStore_DemoVersion();
#elif UNITY_ANDROID
                        if( srLogoBottomLeft != null )
                            MenuGotoURLWelsaVanWebsite_DemoVersion();
                         else
                            MenuGotoURLGooglePlay_DemoVersion();
#else
                        if( srLogoBottomLeft != null )
                            MenuGotoURLWelsaVanWebsite_DemoVersion();
                        else
                            MenuGotoURLSteam_DemoVersion();
#endif
                        break;

                        case 1:
                        MenuGotoURLAppStore_DemoVersion();
                        break;

                        case 2:
                        MenuGotoURLGooglePlay_DemoVersion();
                        break;
                    }
                }
#endif
                break;
            }
        }



        if( gameData.achievementsAndLeaderboardsAreSupported ) {
            if( gameData.APlayerIsSignedIn() )
                menuItemsNum[ (int)Menu.RecordsLocalOrOnlineMenu ] = 3;
            else {
                menuItemsNum[ (int)Menu.RecordsLocalOrOnlineMenu ] = 2;
                if( gameData.menuItemHighlighted[ (int)Menu.RecordsLocalOrOnlineMenu ] > 1 )
                    gameData.menuItemHighlighted[ (int)Menu.RecordsLocalOrOnlineMenu ] = 1;
            }
        }


        int numLevelMenuRows;
        if( gameData.gameSetupFrontEnd.gameMode == GameMode.Race && gameData.gameSetupFrontEnd.numLapsInRace == GameData.numLapsInRaceForRecords )
            numLevelMenuRows = 4;
        else if( gameData.gameSetupFrontEnd.gameMode == GameMode.MissionVersus )
            numLevelMenuRows = 2;
        else
            numLevelMenuRows = 3;

        if( gameData.menuItemHighlighted[ (int)Menu.LevelMenu ] >= numLevelMenuRows )
            gameData.menuItemHighlighted[ (int)Menu.LevelMenu ] = numLevelMenuRows - 1;
        menuItemsNum[ (int)Menu.LevelMenu ] = numLevelMenuRows;


        int numLeaderboardViewModeRows;
        if( !gameData.showLeaderboard || gameData.GetLeaderboardViewMode() == LeaderboardViewMode.Local )
            numLeaderboardViewModeRows = 3;
        else {
            numLeaderboardViewModeRows = 2;
            if( gameData.menuItemHighlighted[ (int)Menu.RecordsMissionRecordMenu ] >= numLeaderboardViewModeRows )
                gameData.menuItemHighlighted[ (int)Menu.RecordsMissionRecordMenu ] = numLeaderboardViewModeRows - 1;

            if( gameData.menuItemHighlighted[ (int)Menu.RecordsRaceRecordMenu ] >= numLeaderboardViewModeRows )
                gameData.menuItemHighlighted[ (int)Menu.RecordsRaceRecordMenu ] = numLeaderboardViewModeRows - 1;
        }
        menuItemsNum[ (int)Menu.RecordsMissionRecordMenu ] = numLeaderboardViewModeRows;
        menuItemsNum[ (int)Menu.RecordsRaceRecordMenu ] = numLeaderboardViewModeRows;


        int numRecordMenuRows;
        if( gameData.showLeaderboard && !gameData.showOverallLeaderboard && gameData.GetLeaderboardViewMode() == LeaderboardViewMode.Local )
            numRecordMenuRows = 3;
        else {
            numRecordMenuRows = 2;
            if( gameData.menuItemHighlighted[ (int)Menu.RecordsOverallAndRunningMissionRecordMenu ] >= numRecordMenuRows )
                gameData.menuItemHighlighted[ (int)Menu.RecordsOverallAndRunningMissionRecordMenu ] = numRecordMenuRows - 1;
        }
        menuItemsNum[ (int)Menu.RecordsOverallAndRunningMissionRecordMenu ] = numRecordMenuRows;

        if( !isLoading && !enterPressed ) {
            if( upPressed ) {
                if( gameData.showLeaderboard && leaderboardOSD.showingLeaderboard && ( gameData.menuStack[ gameData.menuStackDepth ] == Menu.RecordsMissionRecordMenu || gameData.menuStack[ gameData.menuStackDepth ] == Menu.RecordsRaceRecordMenu || gameData.menuStack[ gameData.menuStackDepth ] == Menu.LevelMenu ) ) {
                    if( gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ] > -10 ) {
                        if( gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ] <= 0 ) {
                            bool foundItem = false;
                            for( int row = 9 + gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ] ; row >= 0 ; row-- ) {
                                if( leaderboardOSD.IsRowShowingReplayR( row ) ) {
                                    gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ] = -(10 - row);
                                    foundItem = true;
                                    break;
                                }
                            }

                            if( !foundItem ) {
                                gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ] = menuItemsNum[ (int)gameData.menuStack[ gameData.menuStackDepth ] ] - 1;
                            }
                        } else
                            gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ]--;
                    } else
                        gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ] = menuItemsNum[ (int)gameData.menuStack[ gameData.menuStackDepth ] ] - 1;
                } else {
                    if( gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ] > 0 )
                        gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ]--;
                    else
                        gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ] = menuItemsNum[ (int)gameData.menuStack[ gameData.menuStackDepth ] ] - 1;
                }
            }

            if( downPressed ) {
                if( gameData.showLeaderboard && leaderboardOSD.showingLeaderboard && ( gameData.menuStack[ gameData.menuStackDepth ] == Menu.RecordsMissionRecordMenu || gameData.menuStack[ gameData.menuStackDepth ] == Menu.RecordsRaceRecordMenu || gameData.menuStack[ gameData.menuStackDepth ] == Menu.LevelMenu ) ) {
                    if( gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ] < menuItemsNum[ (int)gameData.menuStack[ gameData.menuStackDepth ] ] - 1 ) {
                        if( gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ] < -1 ) {
                            bool foundItem = false;
                            for( int row = leaderboardOSD.numRows + 1 + gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ] ; row < leaderboardOSD.numRows ; row++ ) {
                                if( leaderboardOSD.IsRowShowingReplayR( row ) ) {
                                    gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ] = -(leaderboardOSD.numRows - row);
                                    foundItem = true;
                                    break;
                                }
                            }

                            if( !foundItem )
                                gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ] = 0;
                        } else
                            gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ]++;
                    } else {
                        bool foundItem = false;
                        for( int row = 0 ; row < leaderboardOSD.numRows ; row++ ) {
                            if( leaderboardOSD.IsRowShowingReplayR( row ) ) {
                                gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ] = -(leaderboardOSD.numRows - row);
                                foundItem = true;
                                break;
                            }
                        }

                        if( !foundItem )
                            gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ] = 0;
                    }
                } else {
                    if( gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ] < menuItemsNum[ (int)gameData.menuStack[ gameData.menuStackDepth ] ] - 1 )
                        gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ]++;
                    else
                        gameData.menuItemHighlighted[ (int)gameData.menuStack[ gameData.menuStackDepth ] ] = 0;
                }
            }

            if( backPressed ) {
                if( gameData.menuStack[ gameData.menuStackDepth ] == Menu.PlayerSetupMenu ) {
                    bool nameBeingEdited = false;
                    for( int i = 0 ; i < gameData.gameSetupFrontEnd.numPlayers ; i++ ) {
                        if( playerSetup[ i ].editingName ) {
                            nameBeingEdited = true;
                            break;
                        }
                    }
                    if( !nameBeingEdited )
                        PopMenu();
                } else
                    PopMenu();
            }
        }



        if( gameData.menuStack[ gameData.menuStackDepth ] == Menu.VideoOptionsMenu && gameData.menuItemHighlighted[ (int)Menu.VideoOptionsMenu ] == overscanVideoOptionsMenuItemIndex )
            edgeBorderSet.Show();
        else
            edgeBorderSet.Hide();


        if( !isLoading && ( gameData.menuStack[ gameData.menuStackDepth ] == Menu.HelpMenu || gameData.menuStack[ gameData.menuStackDepth ] == Menu.AchievementsMenu || gameData.menuStack[ gameData.menuStackDepth ] == Menu.OptionsMenu || gameData.menuStack[ gameData.menuStackDepth ] == Menu.GamepadSetupMenu || gameData.menuStack[ gameData.menuStackDepth ] == Menu.KeyboardSetupMenu ||
            ( ( gameData.menuStack[ gameData.menuStackDepth ] == Menu.PlayerSetupMenu || gameData.menuStack[ gameData.menuStackDepth ] == Menu.PlayerHandicapMenu ) && ( gameData.gameSetupFrontEnd.numPlayers == 3 && theCamera.aspect < (14.0f / 9.0f) || gameData.gameSetupFrontEnd.numPlayers == 4 ) ) ||
            ( gameData.showLeaderboard && leaderboardOSD.showingLeaderboard && ( gameData.menuStack[ gameData.menuStackDepth ] == Menu.LevelMenu || gameData.menuStack[ gameData.menuStackDepth ] == Menu.RecordsOverallAndRunningMissionRecordMenu || gameData.menuStack[ gameData.menuStackDepth ] == Menu.RecordsMissionRecordMenu || gameData.menuStack[ gameData.menuStackDepth ] == Menu.RecordsRaceRecordMenu ) ) ) )
            srSuperGravTitle.gameObject.SetActive( false );
        else
            srSuperGravTitle.gameObject.SetActive( true );




        UpdateMissionOrRaceRecords();
        UpdateViewReplayViewDemoButtons();
        UpdateHelpText();

        if( !isLoading && gameData.menuStack[ gameData.menuStackDepth ] == Menu.GamepadSetupMenu )
            gamepadSetup.gameObject.SetActive( true );
        else
            gamepadSetup.gameObject.SetActive( false );


        if( !isLoading && gameData.menuStack[ gameData.menuStackDepth ] == Menu.KeyboardSetupMenu )
            keyboardSetup.gameObject.SetActive( true );
        else
            keyboardSetup.gameObject.SetActive( false );



        if( srLogoBottomLeft != null) {
            if( gameData.menuStack[ gameData.menuStackDepth ] == Menu.MainMenu ) {
                if( !srLogoBottomLeft.gameObject.activeSelf )
                    srLogoBottomLeft.gameObject.SetActive( true );
            } else {
                if( srLogoBottomLeft.gameObject.activeSelf )
                    srLogoBottomLeft.gameObject.SetActive( false );
            }
        }



        if( gameData.menuStack[gameData.menuStackDepth] != Menu.MainMenu ) {
            if( inputManager.lastUsedDeviceType == InputManager.LastUsedDeviceType.Gamepad )
                backButtonPixelText.SetText("∫ Back");
            else if(inputManager.deviceSupportsTouch )
                backButtonPixelText.SetText( "† Back");
            else
                backButtonPixelText.SetText( "® Back");
        } else
            backButtonPixelText.SetText( null );


        if( gameData.menuStack[ gameData.menuStackDepth ] == Menu.MainMenu ) {
            if( !textVersion.gameObject.activeSelf )
                textVersion.gameObject.SetActive( true );
        } else {
            if( textVersion.gameObject.activeSelf )
                textVersion.gameObject.SetActive( false );
        }


        if( gameData.menuStack[ gameData.menuStackDepth ] == Menu.MainMenu || gameData.menuStack[ gameData.menuStackDepth ] == Menu.CreditsMenu ) {
            if( !srLogo.gameObject.activeSelf )
                srLogo.gameObject.SetActive( true );
        } else {
            if( srLogo.gameObject.activeSelf )
                srLogo.gameObject.SetActive( false );
        }


        if( !isLoading && gameData.menuStack[ gameData.menuStackDepth ] == Menu.AchievementsMenu ) {
            if( !achievementsView.gameObject.activeSelf )
                achievementsView.gameObject.SetActive( true );
        } else {
            if( achievementsView.gameObject.activeSelf )
                achievementsView.gameObject.SetActive( false );
        }


        if( !isLoading && gameData.menuStack[ gameData.menuStackDepth ] == Menu.HelpMenu ) {
            if( !helpView.gameObject.activeSelf ) {
                helpView.gameObject.SetActive( true );
                helpView.UpdateForAspectRatio();
            }
        } else {
            if( helpView.gameObject.activeSelf )
                helpView.gameObject.SetActive( false );
        }


        UpdateForCreditsView();



        if( !isLoading && ( gameData.menuStack[ gameData.menuStackDepth ] == Menu.LevelSetMenu || gameData.menuStack[ gameData.menuStackDepth ] == Menu.RecordsLevelSetMenu ) && GameData.levelSetIsSupportedInGameMode[ (int)gameData.gameSetupFrontEnd.gameMode ][ (int)LevelSet.Gravitation ] && theCamera.aspect >= 1.2f ) {

            srGravitationTitle.sprite = spriteGravitationTitle;

            if( ( gameData.menuStack[ gameData.menuStackDepth ] == Menu.LevelSetMenu && gameData.menuItemHighlighted[ (int)Menu.LevelSetMenu ] == menuItemsNum[ (int)Menu.LevelSetMenu ] - 1 ) ||
                ( gameData.menuStack[ gameData.menuStackDepth ] == Menu.RecordsLevelSetMenu && gameData.menuItemHighlighted[ (int)Menu.RecordsLevelSetMenu ] == menuItemsNum[ (int)Menu.RecordsLevelSetMenu ] - 1 ) ) {
                if( gravitationTitleScale < 1.0f ) {
                    gravitationTitleScale += Time.deltaTime * 8.0f;
                    if( gravitationTitleScale > 1.0f )
                        gravitationTitleScale = 1.0f;
                }
            } else if( gravitationTitleScale > 0.0f ) {
                gravitationTitleScale -= Time.deltaTime * 8.0f;
                if( gravitationTitleScale < 0.0f )
                    gravitationTitleScale = 0.0f;
            }


            Vector3 scale = srGravitationTitle.transform.localScale;
            scale.x = gravitationTitleScale;
            scale.y = gravitationTitleScale;
            srGravitationTitle.transform.localScale = scale;
        } else {
            srGravitationTitle.sprite = null;
            gravitationTitleScale = 0.0f;
        }


        if( theCamera.aspect < 1.2f || theCamera.orthographicSize * theCamera.aspect * 2.0f < 309.0f ) {
            if( srSuperGravTitle.sprite != spriteSuperGravTitlePortrait )
                srSuperGravTitle.sprite = spriteSuperGravTitlePortrait;
        } else {
            if( srSuperGravTitle.sprite != spriteSuperGravTitleLandscape )
                srSuperGravTitle.sprite = spriteSuperGravTitleLandscape;
        }



        Vector3 position = srSuperGravTitle.transform.position;
        position.y = theCamera.orthographicSize * 2.0f / 3.0f;
        srSuperGravTitle.transform.position = position;


        position = backButtonPixelText.transform.position;
        position.x = (int)( -theCamera.orthographicSize * theCamera.aspect ) + gameData.safeAreaSize + gameData.overscanCompensation + 6;
        position.y = -( theCamera.orthographicSize - gameData.safeAreaSize - gameData.overscanCompensation ) + 6;
        backButtonPixelText.transform.position = position;


        position = textVersion.transform.position;
        position.x = (int)( -theCamera.orthographicSize * theCamera.aspect ) + gameData.safeAreaSize + gameData.overscanCompensation;
        position.y = -( theCamera.orthographicSize - gameData.safeAreaSize - gameData.overscanCompensation );
        textVersion.transform.position = position;


        position = srLogo.transform.position;
        position.x = (int)( theCamera.orthographicSize * theCamera.aspect ) - gameData.safeAreaSize - gameData.overscanCompensation;
        position.y = -( theCamera.orthographicSize - gameData.safeAreaSize - gameData.overscanCompensation );
        srLogo.transform.position = position;


        if( srLogoBottomLeft != null) {
            position = srLogoBottomLeft.transform.position;
            position.x = (int)( -( theCamera.orthographicSize * theCamera.aspect ) ) + gameData.safeAreaSize + gameData.overscanCompensation;
            position.y = -( theCamera.orthographicSize - gameData.safeAreaSize - gameData.overscanCompensation ) + 12;
            srLogoBottomLeft.transform.position = position;
        }



        if( gameData.menuStack[ gameData.menuStackDepth ] != Menu.PlayerSetupMenu && gameData.menuStack[ gameData.menuStackDepth ] != Menu.PlayerHandicapMenu ) {
            if( upPressed || downPressed )
                PlayButtonClick();
        }



        for( int i = 0 ; i < playerSetup.Length ; i++ ) {
            if( isLoading || gameData.menuStack[ gameData.menuStackDepth ] != Menu.PlayerSetupMenu )
                playerSetup[ i ].gameObject.SetActive( false );
        }

        for( int i = 0 ; i < playerHandicap.Length ; i++ ) {
            if( isLoading || gameData.menuStack[ gameData.menuStackDepth ] != Menu.PlayerHandicapMenu )
                playerHandicap[ i ].gameObject.SetActive( false );
        }


        if( !isLoading && ( gameData.menuStack[ gameData.menuStackDepth ] == Menu.LevelMenu || gameData.menuStack[ gameData.menuStackDepth ] == Menu.RecordsMissionRecordMenu || gameData.menuStack[ gameData.menuStackDepth ] == Menu.RecordsRaceRecordMenu ) ) {

            goMapThumbnail.SetActive( true );

            if( gameData.menuStack[ gameData.menuStackDepth ] == Menu.LevelMenu ) {
                bool levelLockedForDemoVersionCheck = gameData.LevelIsLockedForDemoVersion( gameData.gameSetupFrontEnd.levelSet, gameData.gameSetupFrontEnd.levelIndex );

                if( Time.frameCount % 30 < 15 ) {
                    if( levelLockedForDemoVersionCheck ) {
                        mapDemoLockedPixelText.gameObject.SetActive( true );
                        mapLockedPixelText.gameObject.SetActive( false );
                    } else {
                        mapDemoLockedPixelText.gameObject.SetActive( false );

                        bool levelLocked = gameData.LevelIsLockedDueToCompletionLevel( gameData.gameSetupFrontEnd.gameMode, gameData.gameSetupFrontEnd.levelSet, gameData.gameSetupFrontEnd.levelIndex );
                        mapLockedPixelText.gameObject.SetActive( levelLocked );
                    }
                } else {
                    mapDemoLockedPixelText.gameObject.SetActive( false );
                    mapLockedPixelText.gameObject.SetActive( false );
                }
            } else {
                mapDemoLockedPixelText.gameObject.SetActive( false );
                mapLockedPixelText.gameObject.SetActive( false );
            }
        } else
            goMapThumbnail.SetActive( false );


        UpdateForAttractMode();
    }



    // a click (or tap) on a shown PixelText, with the same margins as the match four back text
    bool WasPixelTextPressedWithMouseOrTouch( PixelText pixelText ) {
        if( pixelText.text.Length == 0 )
            return false;

        Vector3 touchPoint;
        if( Cursor.visible && Input.GetMouseButtonUp( 0 ) )
            touchPoint = theCamera.ScreenToWorldPoint( Input.mousePosition );
        else if( inputManager.deviceSupportsTouch && Input.touchCount > 0 && Input.GetTouch( 0 ).phase == TouchPhase.Ended )
            touchPoint = theCamera.ScreenToWorldPoint( Input.GetTouch( 0 ).position );
        else
            return false;

        Vector3 position = pixelText.transform.position;
        if( pixelText.justify == PixelText.Justify.Center )
            position.x -= pixelText.numPixelsWide / 2;
        else if( pixelText.justify == PixelText.Justify.Right )
            position.x -= pixelText.numPixelsWide;

        return touchPoint.x > position.x - 18 && touchPoint.x < position.x + pixelText.numPixelsWide + 18 &&
            touchPoint.y > position.y - 18 && touchPoint.y < position.y + 24;
    }


    bool WasBackButtonPressedWithMouseOrTouch() {
        return WasPixelTextPressedWithMouseOrTouch( backButtonPixelText );
    }


    // the hidden match four game: F4 on the keyboard, or R3 on a gamepad; players 1 and 2 play it,
    // or players 3 and 4 when one of them pressed
    void CheckForMatchFourGameStart() {
        int hostPlayerIndex = -1;
        if( Input.GetKeyDown( KeyCode.F4 ) )
            hostPlayerIndex = (int)Player.Index.Player1;

        for( int playerIndex = 0 ; playerIndex < GameData.maxPlayers ; playerIndex++ ) {
            if( GameData.players[ playerIndex ].inputType > InputManager.InputType.Keyboard && inputManager.GetButtonDown( InputManager.Button.R3, (Player.Index)playerIndex ) )
                hostPlayerIndex = playerIndex / 2 * 2;
        }

        if( hostPlayerIndex >= 0 ) {
            gameData.matchFourP1PlayerIndex = (Player.Index)hostPlayerIndex;
            gameData.matchFourP2PlayerIndex = (Player.Index)( hostPlayerIndex + 1 );
            isLoading = true;
            PlayButtonClick();
            UnityEngine.SceneManagement.SceneManager.LoadScene( "MatchFour" );
        }
    }


    // the level's record (stars and score, or race time) and leaderboard, as SetMapThumbnailAndRecordAndLeaderboard fills them
    void UpdateMissionOrRaceRecords() {
        Menu menu = gameData.menuStack[ gameData.menuStackDepth ];
        GameMode gameMode = gameData.gameSetupFrontEnd.gameMode;

        bool showMissionRecord = !isLoading && ( menu == Menu.RecordsOverallAndRunningMissionRecordMenu || menu == Menu.RecordsMissionRecordMenu || ( menu == Menu.LevelMenu && gameMode == GameMode.MissionCoop ) );
        bool showRaceRecord = !isLoading && ( menu == Menu.RecordsRaceRecordMenu || ( menu == Menu.LevelMenu && gameMode == GameMode.Race && gameData.gameSetupFrontEnd.numLapsInRace == GameData.numLapsInRaceForRecords ) );

        missionStarsOSD.gameObject.SetActive( showMissionRecord );
        goRaceRecord.SetActive( showRaceRecord );
        leaderboardOSD.showingLeaderboard = gameData.showLeaderboard && ( showMissionRecord || showRaceRecord );
    }


    // "View Replay" (the level's record replay) and "View Demo" (the level's built-in demo) on the level and records menus
    void UpdateViewReplayViewDemoButtons() {
        Menu menu = gameData.menuStack[ gameData.menuStackDepth ];
        GameMode gameMode = gameData.gameSetupFrontEnd.gameMode;
        LevelSet levelSet = gameData.gameSetupFrontEnd.levelSet;
        int levelIndex = gameData.gameSetupFrontEnd.levelIndex;

        bool replayIsAvailable = false;
        TextAsset[] demoReplays = null;
        if( !isLoading && ( menu == Menu.LevelMenu || menu == Menu.RecordsMissionRecordMenu || menu == Menu.RecordsRaceRecordMenu ) ) {
            if( gameMode == GameMode.MissionCoop && levelSet == LevelSet.Mission ) {
                replayIsAvailable = gameData.missionReplayIsAvailable[ levelIndex ];
                demoReplays = demoReplaysPrefab.missionDemoReplays;
            } else if( gameMode == GameMode.Race && levelSet == LevelSet.Race ) {
                replayIsAvailable = gameData.raceReplayIsAvailable[ levelIndex ];
                demoReplays = demoReplaysPrefab.raceDemoReplays;
            } else if( gameMode == GameMode.Race && levelSet == LevelSet.Gravitation ) {
                replayIsAvailable = gameData.raceGravitationReplayIsAvailable[ levelIndex ];
                demoReplays = demoReplaysPrefab.raceGravitationDemoReplays;
            }
        }
        bool demoIsAvailable = demoReplays != null && levelIndex < demoReplays.Length && demoReplays[ levelIndex ] != null;

        goViewReplayOrDemo.SetActive( replayIsAvailable || demoIsAvailable );

        bool gamepad = inputManager.lastUsedDeviceType == InputManager.LastUsedDeviceType.Gamepad;
        viewReplayPixelText.SetText( replayIsAvailable ? ( gamepad ? "≈ View Replay" : "† View Replay" ) : null );
        viewDemoPixelText.SetText( demoIsAvailable ? ( gamepad ? "¥ View Demo" : "† View Demo" ) : null );

        // the bar runs down to the next attract mode demo
        srDemoCountdownBar.gameObject.SetActive( demoIsAvailable );
        srDemoCountdownBar.transform.localScale = new Vector3( Mathf.Clamp( (float)attractModeTimer / gameData.attractModeTimeoutLong, 0.0f, 1.0f ), 1.0f, 1.0f );

        // the leaderboard's highlighted "r" row (a negative highlight) is entered with Return or A / Start
        bool replayRowHighlighted = replayIsAvailable && gameData.menuItemHighlighted[ (int)menu ] < 0;

        bool viewReplayPressed = WasPixelTextPressedWithMouseOrTouch( viewReplayPixelText ) || ( replayRowHighlighted && Input.GetKeyDown( KeyCode.Return ) );
        bool viewDemoPressed = WasPixelTextPressedWithMouseOrTouch( viewDemoPixelText );
        for( int playerIndex = 0 ; playerIndex < GameData.maxPlayers ; playerIndex++ ) {
            if( GameData.players[ playerIndex ].inputType > InputManager.InputType.Keyboard ) {
                viewReplayPressed |= replayRowHighlighted && ( inputManager.GetButtonDown( InputManager.Button.A, (Player.Index)playerIndex ) || inputManager.GetButtonDown( InputManager.Button.Start, (Player.Index)playerIndex ) );
                viewReplayPressed |= replayIsAvailable && inputManager.GetButtonDown( InputManager.Button.X, (Player.Index)playerIndex );
                viewDemoPressed |= demoIsAvailable && inputManager.GetButtonDown( InputManager.Button.Y, (Player.Index)playerIndex );
            }
        }

        if( viewReplayPressed )
            MenuLoadRecordReplay( gameMode, levelSet, levelIndex );
        else if( viewDemoPressed )
            MenuLoadDemo( gameMode, levelSet, levelIndex );
    }


    void UpdateForCreditsView() {
        if( !isLoading && gameData.menuStack[ gameData.menuStackDepth ] == Menu.CreditsMenu ) {
            if( !creditsView.gameObject.activeSelf )
                creditsView.gameObject.SetActive( true );
        } else {
            if( creditsView.gameObject.activeSelf )
                creditsView.gameObject.SetActive( false );
        }
    }


    // any key, button, mouse or touch input puts the attract mode demo off for the long timeout
    void UpdateForAttractMode() {
        if( Input.anyKeyDown || inputManager.gamepadMovedOrTappedThisFrame || inputManager.mouseMovedOrClickedThisFrame || inputManager.touchEventExistsThisFrame )
            attractModeTimer = gameData.attractModeTimeoutLong;
    }
}
