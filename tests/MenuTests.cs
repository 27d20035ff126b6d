// From the start to the main menu: login, config load, server pick, profile, pages, settings, energy.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        [Fact]
        public void IntroLoadsTheMenuWhereInitShowsTheLoginButtons()
        {
            using (var run = new GameRun())
            {
                Assert.Contains("[scene] GameStart", run.Output.ToString());
                // The menu scene must not be loaded after 1.9 seconds of game time but must be
                // loaded 0.3 seconds later, so the intro switches scenes somewhere between 1.9 and
                // 2.2 seconds.
                Assert.DoesNotContain("[scene] MainMenu3D", run.Run("wait 1.9"));
                Assert.Contains("[scene] MainMenu3D", run.Run("wait 0.3"));
                // With no saved login, the menu shows only the register and login buttons and
                // keeps the start button hidden.
                Assert.True(GameRun.Active("MainMenu/UnRegisteredPack"));
                Assert.False(GameRun.Active("MainMenu/StartGame"));
            }
        }

        [Fact]
        public void QuickRegisterSavesTheAccountAndShowsTheProfile()
        {
            using (var run = new GameRun())
            {
                // QuickStart leaves the player on the main page with a registered account, which
                // the assertions below compare against the game's labels.
                run.QuickStart();
                GameServer.Account account = run.Account;
                Assert.NotNull(account);
                // The key is written to PlayerPrefs so that a later start can log in again without
                // the register form.
                Assert.Equal(account.OpenKey, PlayerPrefs.GetString("OpenKey"));
                // The top bar shows the values from the server's account, so each label must equal
                // the matching account field.
                Assert.Equal(account.Coins.ToString(), GameRun.Text("Splash(Clone)/Top/coins"));
                Assert.Equal(account.Cash.ToString(), GameRun.Text("Splash(Clone)/Top/cash"));
                Assert.Equal(account.Egy.ToString(), GameRun.Text("Splash(Clone)/Top/energy"));
                // A quick-registered player is named "user_" followed by the uid, shown after the
                // prefix the profile label adds.
                Assert.Equal("名字:user_" + account.Uid, GameRun.Text("Splash(Clone)/GamePanel/MAIN/info/name"));
            }
        }

        [Fact]
        public void RegisterChecksNameAndPasswordsThenALaterStartLogsIn()
        {
            using (var run = new GameRun())
            {
                // The first attempt uses a name with a space and a "!", which the register form
                // must refuse before anything reaches the server.
                run.Run(GameRun.Intro, "click MainMenu/UnRegisteredPack/Register", "wait 0.1",
                        "type RorL(Clone)/Register/Account bad name!", "type RorL(Clone)/Register/Password pw1",
                        "type RorL(Clone)/Register/Confirm pw1");
                Assert.Contains("账号", run.Run("click RorL(Clone)/Register/Enter", "show"));
                // The name is fixed but the confirmation no longer matches the password, so this
                // attempt must be refused by the mismatch check instead.
                run.Run("type RorL(Clone)/Register/Account hero", "type RorL(Clone)/Register/Confirm pw2");
                Assert.Contains("两次", run.Run("click RorL(Clone)/Register/Enter", "show"));
                // Neither refused attempt may have created an account on the server.
                Assert.Equal(0, run.Server.Accounts.Count);

                run.Run("type RorL(Clone)/Register/Confirm pw1", "click RorL(Clone)/Register/Enter", "wait 1");
                Assert.NotNull(run.Server.Accounts.ByLoginName("hero"));
                // A successful register goes straight on to the server pick, like a login does.
                Assert.True(GameRun.Active("MainMenu/ServerPickPanel"));

                // The second run shares the server and so its accounts, but it has no saved login,
                // so it must use the login form.
                using (var later = new GameRun(run.Server))
                {
                    later.Run(GameRun.Intro, "click MainMenu/UnRegisteredPack/Load", "wait 0.1",
                              "type RorL(Clone)/Load/Account hero", "type RorL(Clone)/Load/Password wrong");
                    // A wrong password is refused with a message and leaves the player on the
                    // form.
                    Assert.Contains("密码", later.Run("click RorL(Clone)/Load/Enter", "wait 0.1", "show"));
                    later.Run("type RorL(Clone)/Load/Password pw1", "click RorL(Clone)/Load/Enter", "wait 1");
                    // After a good login the account's OpenId is saved, which is what a later
                    // start checks.
                    Assert.Equal(run.Server.Accounts.ByLoginName("hero").OpenId, PlayerPrefs.GetString("OpenId"));
                    Assert.True(GameRun.Active("MainMenu/ServerPickPanel"));
                }
            }
        }

        [Fact]
        public void ASecondStartChecksTheSavedLoginAndShowsTheStartButton()
        {
            using (var run = new GameRun())
            {
                run.QuickStart();
                // Passing the first run's data path lets the second run find the saved login.
                using (var again = new GameRun(run.Server, run.DataPath))
                {
                    again.Run(GameRun.Intro, "wait 0.2");
                    // With a saved login the start button replaces the register and login buttons.
                    Assert.True(GameRun.Active("MainMenu/StartGame"));
                    Assert.False(GameRun.Active("MainMenu/UnRegisteredPack"));
                    again.Run("click MainMenu/StartGame", "wait 1", "click MainMenu/ServerPickPanel/main/Enter", "wait 1");
                    Assert.True(GameRun.Active("Splash(Clone)/GamePanel/MAIN"));
                }
            }
        }

        [Fact]
        public void AHotUpdateIsUnzippedAndReadAndItsVersionKept()
        {
            // A fresh folder under the temp path, named with a new Guid, keeps each run's edited
            // tables apart and lets CopyFolder write into it.
            string folder = Path.Combine(Path.GetTempPath(), "game-res-" + Guid.NewGuid().ToString("N"));
            CopyFolder(UnityEngine.Resources.Folder, folder);
            string energy = Path.Combine(folder, "energy_config.txt");
            // The energy table's top is raised from 60 to 77, so the client can only show 77 if it
            // read the table the server sent.
            File.WriteAllText(energy, File.ReadAllText(energy).Replace("\"top\": 60", "\"top\": 77"));
            // The server is started here on the edited folder instead of inside GameRun, so the
            // test must stop it itself.
            GameServer.Server server = GameServer.Server.Start(0, folder, TextWriter.Null);
            try
            {
                using (var run = new GameRun(server))
                {
                    run.QuickStart();
                    // The downloaded update has been unzipped into the run's data path.
                    Assert.True(File.Exists(Path.Combine(run.DataPath, "weapon_config.txt")));
                    Assert.Equal(77, InitData.instance.energy_config.top);
                    string version = PlayerPrefs.GetString("Config_Version");
                    // The saved config version must be the one the server reports for its tables.
                    Assert.Equal(server.Tables.ConfigVersion(), version);

                    using (var again = new GameRun(server, run.DataPath))
                    {
                        again.Run(GameRun.Intro, "click MainMenu/StartGame", "wait 1");
                        // A second start on the same data path and server keeps the same saved
                        // version.
                        Assert.Equal(version, PlayerPrefs.GetString("Config_Version"));
                    }
                }
            }
            finally
            {
                // Both steps run even when an assertion fails, so no server is left running and no
                // temp folder is left behind.
                server.Stop();
                Directory.Delete(folder, true);
            }
        }

        static void CopyFolder(string from, string to)
        {
            // Every file in every subfolder is copied, keeping its path relative to the source
            // root.
            foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(to, Path.GetRelativePath(from, f));
                // The target's folder is made before the copy, since File.Copy does not create
                // folders.
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                // File.Copy without overwrite would throw on an existing file; the target folder
                // is new, so none exists.
                File.Copy(f, target);
            }
        }

        [Fact]
        public void ChoosingAnotherServerSetsTheServerTheNextRequestsCarry()
        {
            using (var run = new GameRun())
            {
                // Sending QuickEnter straight to the menu skips the register buttons and leads to
                // the server pick panel.
                string shown = run.Run(GameRun.Intro, "send MainMenu QuickEnter", "wait 1", "show MainMenu/ServerPickPanel");
                Assert.Contains("ServerPickPanel/main/name: ", shown);
                run.Run("click MainMenu/ServerPickPanel/main/Change");
                Transform all = GameHost.Host.Find("MainMenu/ServerPickPanel/list/all").transform;
                // The server list is expected to hold two rows.
                Assert.Equal(2, all.childCount);
                GameObject row = all.GetChild(0).gameObject;
                string name = row.transform.Find("name").GetComponent<UILabel>().text;
                // The row is clicked through UICamera.Notify on the row object itself, as NGUI
                // would deliver a click on it.
                UICamera.Notify(row, "OnClick", null);
                // Picking a row copies its name into the main panel of the server pick.
                Assert.Equal(name, GameRun.Text("MainMenu/ServerPickPanel/main/name"));
                run.Run("click MainMenu/ServerPickPanel/main/Enter", "wait 1");
                // After entering, the server records the first row's server, 1, as the account's
                // last server.
                Assert.Equal(1, run.Account.LastServer);
            }
        }

        [Fact]
        public void PageButtonsOpenPagesAndCloseGoesBackAlongTheStack()
        {
            using (var run = new GameRun())
            {
                // With 3 points cleared the boss mode is still locked and survive mode is open,
                // which the two hints below check.
                run.Server.NewPlayer.ClearedPoints = 3;
                run.QuickStart();
                run.Run("click Splash(Clone)/GamePanel/MAIN/battlemode/challangemode");
                Assert.True(GameRun.Active("Splash(Clone)/GamePanel/CHALLENGE"));
                Assert.False(GameRun.Active("Splash(Clone)/GamePanel/MAIN"));
                // The boss hint names the point that opens it: chapter 1, point 4, one after the 3
                // cleared.
                Assert.Equal("通过第1章节第4关开启", GameRun.Text("Splash(Clone)/GamePanel/CHALLENGE/boss/hint"));
                Assert.True(GameRun.Active("Splash(Clone)/GamePanel/CHALLENGE/boss/hint"));
                Assert.False(GameRun.Active("Splash(Clone)/GamePanel/CHALLENGE/survive/hint"));
                // Clicking the locked boss mode must not leave the challenge page.
                run.Run("click Splash(Clone)/GamePanel/CHALLENGE/boss");
                Assert.True(GameRun.Active("Splash(Clone)/GamePanel/CHALLENGE"));
                run.Run("click Splash(Clone)/GamePanel/CHALLENGE/gold");
                Assert.True(GameRun.Active("Splash(Clone)/GamePanel/CHALLENGE_GOLD"));
                // Each Close goes back one page: from CHALLENGE_GOLD to CHALLENGE, then from
                // CHALLENGE to MAIN.
                run.Run("click Splash(Clone)/Top/Close");
                Assert.True(GameRun.Active("Splash(Clone)/GamePanel/CHALLENGE"));
                run.Run("click Splash(Clone)/Top/Close");
                Assert.True(GameRun.Active("Splash(Clone)/GamePanel/MAIN"));
                Assert.True(GameRun.Active("Splash(Clone)/Top/Settings"));
            }
        }

        [Fact]
        public void SettingsRenameFirstFreeThenForCashAndSaveTheToggles()
        {
            using (var run = new GameRun())
            {
                run.QuickStart();
                // The cash is noted so that the free first rename can be shown to cost nothing.
                int cash = run.Account.Cash;
                run.Run("click Splash(Clone)/Top/Settings", "wait 0.1",
                        "type Splash(Clone)/GamePanel/SETTINGS/name Rambo", "click Splash(Clone)/GamePanel/SETTINGS/changeName", "wait 0.1");
                Assert.Equal("Rambo", run.Account.Name);
                Assert.Equal(cash.ToString(), GameRun.Text("Splash(Clone)/Top/cash"));
                run.Run("type Splash(Clone)/GamePanel/SETTINGS/name Rocky", "click Splash(Clone)/GamePanel/SETTINGS/changeName");
                Assert.Equal("Rambo", run.Account.Name);
                // The second rename shows a dialog and leaves the name unchanged.
                Assert.True(GameRun.Active("Splash(Clone)/Dialog"));
                // The cash is set both on the server's account and in the client's player data, so
                // the client's check and the server's charge both see 500.
                cash = run.Account.Cash = InitData.instance.playerDatas.cash = 500;
                run.Run("click Splash(Clone)/GamePanel/SETTINGS/changeName", "wait 0.1");
                Assert.Equal("Rocky", run.Account.Name);
                // The paid rename costs 100 cash: 500 becomes 400 on the server and on the top
                // bar.
                Assert.Equal(cash - 100, run.Account.Cash);
                Assert.Equal((cash - 100).ToString(), GameRun.Text("Splash(Clone)/Top/cash"));

                Assert.True(GameHost.Host.Find("Splash(Clone)/GamePanel/SETTINGS/music").GetComponent<UIToggle>().value);
                GameHost.Host.Find("Splash(Clone)/GamePanel/SETTINGS/effect").GetComponent<UIToggle>().value = false;
                run.Run("click Splash(Clone)/GamePanel/SETTINGS/save");
                // The defaults given to GetInt are the opposite of the expected values, so each
                // assertion passes only if save really wrote the key.
                Assert.Equal(0, PlayerPrefs.GetInt("Music_Effect_Choosed", 1));
                Assert.Equal(1, PlayerPrefs.GetInt("Music_Choosed", 0));

                // Relogin reloads the menu scene, where the saved login shows the start button
                // again.
                Assert.Contains("[scene] MainMenu3D", run.Run("click Splash(Clone)/GamePanel/SETTINGS/relogin", "wait 0.5"));
                Assert.True(GameRun.Active("MainMenu/StartGame"));
            }
        }

        [Fact]
        public void BelowTheTopEnergyRecoversThroughGetAttr()
        {
            using (var run = new GameRun())
            {
                run.QuickStart();
                GameServer.Account account = run.Account;
                // The top comes from the server's tables, so the test holds whatever the table
                // says.
                int top = run.Server.Tables.Energy.top;
                // The energy is set 5 below the top on both sides so that the server and the
                // client start from the same value.
                account.Egy = top - 5;
                InitData.instance.playerDatas.egy = top - 5;
                // Moving the last recovery time back by three periods means three points are due:
                // with a top of 60, 55 becomes 58.
                account.Rntime -= 3 * run.Server.Tables.Energy.cover;
                InitData.instance.playerDatas.rntime = account.Rntime;
                run.Run("wait 1.5");
                // Only three points are recovered, not all five, so the recovery follows elapsed
                // time and stops short of the top.
                Assert.Equal(top - 2, InitData.instance.playerDatas.egy);
                Assert.Equal((top - 2).ToString(), GameRun.Text("Splash(Clone)/Top/energy"));
            }
        }
    }
}
