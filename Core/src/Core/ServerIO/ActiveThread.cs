/*
 * Carries the state of one server request and runs work for it on a background task. An
 * ActiveThread holds the command, URL, encryption type, parameters, response and callback.
 * CreateWorker binds a ThreadWorker to it, and RunWorkerAsync starts a task that passes that same
 * object first to DoWork and then to RunWorkerCompleted.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Converters;

namespace Core.ServerIO
{
    public class ActiveThread
    {
        public int Indx;
        public ThreadWorker wrk;
        public DateTime TimeCreate;
        public int TimeOut;
        public bool waitAll;

        public ServerCmd cmd;
        public string URL;
        public EncryptRequestType crpType;
        public Dictionary<string, object> reqParams;
        public string reqStr;

        public ServerResponce reqRes;
        public ServerExchange.CmdResult callback;

        public IsoDateTimeConverter dateConverter;

        public ActiveThread()
        {
            // TimeCreate is stamped at construction from the synchronized clock rather than the
            // device clock.
            TimeCreate = SyncDate.SyncNow();
        }

        public ThreadWorker CreateWorker()
        {
            return new ThreadWorker(this);
        }
    }

    public class ThreadWorker
    {
        public delegate void DoWorkDelegate(ActiveThread athr);

        ActiveThread _AT;
        Task _Task;

        public DoWorkDelegate RunWorkerCompleted;
        public DoWorkDelegate DoWork;

        public ThreadWorker(ActiveThread at)
        {
            _AT = at;
        }

        public void RunWorkerAsync()
        {
            _Task = Task.Factory.StartNew(Worker);
        }

        void Worker()
        {
            try
            {
                // Both delegates must be assigned before RunWorkerAsync. If DoWork throws,
                // RunWorkerCompleted is skipped and the exception is only logged, never rethrown.
                DoWork(_AT);
                RunWorkerCompleted(_AT);
            }
            catch (Exception ex)
            {
                Logger.LogException("ThreadWorker.Exception", ex);
                Logger.LogException("ThreadWorker.TaskException", _Task?.Exception);
            }
        }
    }
}
