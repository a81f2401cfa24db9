using System.Collections.Generic;
using System.IO;
using System.Linq;
using Authorization;
using Core.Common;
using Logic.DBContext;
using Logic.Workflow;
using Service.Models.Workflow;
using Xamarin.Essentials;
using Xunit;

namespace Tests
{
    public class AuthTests
    {
        static void Start()
        {
            var p = TestPlatform.Init();
            AppDatabaseContext.DatabasePath = Path.Combine(p.AppFolder, "logins.db");
            MainLoop.Start();
            CurentUser.isSet = false;
            CurentUser.KpuRcd = 0;
        }

        static Autorize Login(System.Action<Core.Events.ModifyObjDelegate> login) =>
            (Autorize)TestPlatform.Wait<object>(done => login((e, o) => done(o)));

        [Fact]
        public void Demo_login_sets_the_user_stores_it_and_serves_the_demo_tree()
        {
            Start();
            var user = Login(Auth.Instance().SetLoginDemo);
            Assert.Equal(AuthType.Demo, CurentUser.authType);
            Assert.True(CurentUser.isSet);
            Assert.Equal("DemoUser", CurentUser.userid);
            Assert.Equal("Demo", user.user.Fio);
            TestPlatform.Until(() => LoginsDBContext.Instance().getRecords().Any(r => r.Fio == "Demo"));

            var tree = (List<MenuNode>)TestPlatform.Wait<object>(done => WorkflowEnv.Instance().BuildTaskTree((e, o) => done(o)));
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, tree.Select(n => n.NodeType));
        }

        [Fact]
        public void Offline_login_loads_the_stored_user_or_falls_back_to_the_demo_user()
        {
            Start();
            Login(Auth.Instance().SetLoginOffline);
            Assert.Equal(AuthType.Offline, CurentUser.authType);
            Assert.Null(CurentUser.userid);
            Assert.Equal("DemoUser", Auth.Instance().AutorizeUser.user.Login);

            Auth.Instance().SetOfflineUser(new Autorize { Rcd = 7, WorkerRcd = 77, Fio = "Offline User" }).Wait();
            SecureStorage.SetAsync("offlineUserLogin", "user7");
            SecureStorage.SetAsync("KpuRcd", "77");
            var user = Login(Auth.Instance().SetLoginOffline);
            Assert.Equal("user7", CurentUser.userid);
            Assert.Equal(77, CurentUser.KpuRcd);
            Assert.Equal("Offline User", user.Fio);
            Assert.True(CurentUser.isSet);
        }
    }
}
