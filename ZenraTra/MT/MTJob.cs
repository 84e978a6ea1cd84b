/*
 * Runs self-processing work items on a pool of worker threads: each pending item's own Process
 * yields a done item, whose own Process then runs. MTJob wraps a JobWorker built from its
 * ItemProcess and ItemDone methods with no control, so done items pass through the delegator's
 * done queue and done thread rather than a form's message loop. A lock-guarded running flag gates
 * both callbacks, and posted and completed item counters are kept beside it. Start, Stop and
 * Exhausted belong to the thread that constructed the job.
 */
using System;
using System.Windows.Forms;

namespace ZenraTra.MT {
  public class JobPendingItemBase : MTDelegatedPendingItem {
    private MTJob<JobPendingItemBase, JobDoneItemBase> job;
    public MTJob<JobPendingItemBase, JobDoneItemBase> Job {
      get { return this.job; }
      private set { this.job = value; }
    }
    public JobPendingItemBase(MTJob<JobPendingItemBase, JobDoneItemBase> job)
      : this() {
      this.Job = job;
    }
    public JobPendingItemBase()
      : base() {
      this.Job = null;
    }
    /// <summary>
    /// Returns null by default, and the delegator forwards no done item for a null result, so
    /// without an override no done step follows.
    /// </summary>
    public virtual JobDoneItemBase Process() {
      return null;
    }
  }//JobPendingItemBase
  public class JobDoneItemBase : MTDelegatedDoneItem {
    private MTJob<JobPendingItemBase, JobDoneItemBase> job;
    public MTJob<JobPendingItemBase, JobDoneItemBase> Job {
      get { return this.job; }
      private set { this.job = value; }
    }
    public JobDoneItemBase(MTJob<JobPendingItemBase, JobDoneItemBase> job)
      : this() {
      this.Job = job;
    }
    public JobDoneItemBase()
      : base() {
      this.Job = null;
    }
    /// <summary>
    /// Runs on the done thread; the default does nothing, but the item is still counted as done.
    /// </summary>
    public virtual void Process() {
      return;
    }
  }//JobDoneItemBase

  public class MTJob<TPendingItem, TDoneItem>
    where TPendingItem : JobPendingItemBase
    where TDoneItem : JobDoneItemBase {

    public class JobWorker : MTWorker<JobPendingItemBase, JobDoneItemBase> {
      /// <summary>
      /// With a done delegate and a null control, the base class starts a dedicated done thread.
      /// </summary>
      public JobWorker(DelegatedItemProcessor ipr, DelegatedItemDone dpr, int cThread, Control ctrl=null) : base(ipr, dpr, cThread, ctrl) {}
    }//JobWorker

    protected JobWorker worker = null;
    public JobWorker Worker {
      get { return this.worker; }
    }
    public int ItemsPostedCount {
      get {
        lock (this) {
          return this.cItemsPosted;
        }
      }
    }
    public int ItemsDoneCount {
      get {
        lock (this) {
          return this.cItemsDone;
        }
      }
    }
    int cThreadIDOwner = -1;
    bool bRunning = false;
    int cItemsDone = 0;
    int cItemsPosted = 0;
    public void BumpItemsPostedCount() {
      lock (this) {
        this.cItemsPosted++;
      }
    }
    public void BumpItemsDone() {
      lock (this) {
        this.cItemsDone++;
      }
    }//jid
    public int TotalExceptions {
      get {
        return this.worker!=null ? this.worker.TotalExceptions : 0;
      }
    }
    /// <summary>
    /// The constructing thread's managed id becomes the owner for ThreadCheck; the worker's base
    /// constructor records the same thread as its own owner.
    /// </summary>
    public MTJob(int cThread = 3) {
      this.worker = new JobWorker(ItemProcess, ItemDone, cThread, null);
      this.cThreadIDOwner = System.Threading.Thread.CurrentThread.ManagedThreadId;
      this.worker.Name= "MTJob";
    }
    /// <summary>
    /// Flips the running flag from false to true atomically before starting the worker, so
    /// ItemProcess and ItemDone accept work as soon as threads exist. It returns false if another
    /// caller flipped the flag first. The optional first item is posted after the worker's Start,
    /// which resets its queues.
    /// </summary>
    public virtual bool Start(JobPendingItemBase pend = null) {
      if (this.Running) throw new System.ApplicationException("MTJob: already running");
      if (this.ChangeRunningStateIf(false)) {
        if (!this.Running) throw new System.ApplicationException("MTJob: internal error in run state");
        this.worker.Start();
        if (pend != null) {
          this.PutPending(pend);
        }
        return true;
      }//if cleared to start
      return false;
    }//Start
    public virtual void PutPending(JobPendingItemBase pend) {
      this.Worker.PutPending(pend);
      // The posted count rises only after the item is queued.
      this.BumpItemsPostedCount();
    }//PutP
    protected virtual
    JobDoneItemBase ItemProcess(JobPendingItemBase itemPend) {
      // After Stop clears the flag, items still reaching the threads yield null, so no done item
      // is queued for them.
      if (!this.Running) return null;
      JobDoneItemBase dn = itemPend.Process();
      return dn;
    }//ItemProcess

    protected virtual void ItemDone(JobDoneItemBase itemDone) {
      if (!this.Running) return;
      itemDone.Process();
      // Only done items whose Process returned normally are counted, so ItemsDoneCount can trail
      // ItemsPostedCount.
      this.BumpItemsDone();
    }
    public bool Running {
      get {
        lock (this) {
          return this.bRunning;
        }
      }
    }

    public bool Exhausted() {
      ThreadCheck();
      if (!this.Running) throw new System.ApplicationException("MTJob: not running");
      return this.worker.Exhausted();
    }//Exhausted
    public void Stop() {
      ThreadCheck();
      // The flag is cleared before the worker joins its threads, so callbacks running during the
      // join do nothing more.
      if (this.ChangeRunningStateIf(true)) {
        this.worker.Stop();
      }
    }//Stop

    private void ThreadCheck() {
      if (this.cThreadIDOwner != System.Threading.Thread.CurrentThread.ManagedThreadId) throw new System.ApplicationException("attempt to change MTJob state from non-owning thread");
    }//Tcm
    /// <summary>
    /// Compares and flips under one lock: with false expected, a stopped job becomes running and
    /// true is returned; a second such call finds true and returns false.
    /// </summary>
    private bool ChangeRunningStateIf(bool bStateExpected) {
      bool bStateChangeOccurred = false;
      lock (this) {
        bStateChangeOccurred = this.Running == bStateExpected;
        if (bStateChangeOccurred) this.bRunning = !bStateExpected;
      }//lock boolean shared state
      return bStateChangeOccurred;
    }//Cpsi
  }//MTJob
  public class MTJobStandard : MTJob<JobPendingItemBase, JobDoneItemBase> {
    public MTJobStandard(int cThread = 3) : base(cThread) { }
  }//MTJobStandard
}//GWU
