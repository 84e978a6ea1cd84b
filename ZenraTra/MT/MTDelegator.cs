using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace ZenraTra.MT {
/// <summary>
/// Worker pool over two blocking queues. Pending items go to the process threads, and results go to
/// the done callback, either through the control's BeginInvoke or through a dedicated done thread.
/// Start, Stop, Reset and the other checked calls must come from the constructing thread.
/// </summary>
public class MTDelegator<TPendingItem,TDoneItem> 
  where TPendingItem: MTDelegatedPendingItem, new() 
  where TDoneItem:    MTDelegatedDoneItem,    new() { private static int iUniqueIdNext = 0;
  private static int cThreadsDefault = 3;
  private static int cThreadsMaximum = 100;
  private static int cThreadsMinimum = 1;
  private static ThreadPriority  thrdPriorityDefault = ThreadPriority.Normal;

  public static ThreadPriority WorkerThreadPriorityDefault {
    get {return thrdPriorityDefault;}
  }
  public static int DefaultThreads {
    get {return cThreadsDefault;}
  }

  internal static int NextUniqueId() {
    // The lock is on the closed generic type, so each TPendingItem/TDoneItem pair has its own id
    // sequence.
    lock (typeof(MTDelegator<TPendingItem,TDoneItem>)) {
      return iUniqueIdNext++;
    }
  }//Nenextuniqueid

  public delegate void DelegatedItemDone(TDoneItem eventItemDone);
  public delegate TDoneItem DelegatedItemProcessor(TPendingItem itemPending);
  public delegate void ProcessingExceptionNotifier(Exception ex, TPendingItem pend, TDoneItem done);
  ProcessingExceptionNotifier exnotify;
  public ProcessingExceptionNotifier ExceptionNotifier {
    get=>exnotify;
    set=>exnotify=value;
    }
  public MTDelegator(
    DelegatedItemProcessor delegateProcess,
    DelegatedItemDone      delegateDone,
    int cThreadProcess,
    Control ctrl) {
    
    //null doneness is ok
    
    this.EventProcessDelegate = delegateProcess;
    this.EventDoneDelegate    = delegateDone;

    // The thread count is clamped to 1..100, so 0 gives 1 thread and 500 gives 100.
    if (cThreadProcess < cThreadsMinimum) cThreadProcess = cThreadsMinimum;
    else if (cThreadProcess > cThreadsMaximum) cThreadProcess= cThreadsMaximum;
    aThrdProcess = new Thread[cThreadProcess];

    ctrlInvoke = ctrl;
    thrdOwner  = Thread.CurrentThread;
    // The id is already set here, because field initializers run before the constructor body.
    sName = string.Format("MTDelegator_{0}_{1}_{2}",
      typeof(TPendingItem).Name,
      typeof(TDoneItem).Name,
      this.iUniqueId);
      
  }//Nct
  public MTDelegator(
    DelegatedItemProcessor delegateProcess,
    DelegatedItemDone      delegateDone,
    Control ctrl
    ) : this(delegateProcess,delegateDone,cThreadsDefault,ctrl) {
    // Only this overload installs the no-op notifier, so the other constructor leaves
    // ExceptionNotifier null until it is assigned.
    ExceptionNotifier=new ProcessingExceptionNotifier(DefaultExceptionNotifier);
  }//Nct
  
  protected DelegatedItemProcessor eventProcessDelegate=null;
  protected DelegatedItemProcessor EventProcessDelegate {
    get { return eventProcessDelegate;}
    set { eventProcessDelegate=value;}
  }//Epd

  protected DelegatedItemDone eventDoneDelegate=null;
  protected DelegatedItemDone EventDoneDelegate {
    get { return eventDoneDelegate;}
    set { eventDoneDelegate=value;}
  }//Edd

  

  MTQueue<TPendingItem> mtqPending=new MTQueue<TPendingItem>();
  MTQueue<TDoneItem>    mtqDone=   new MTQueue<TDoneItem>();
  Thread[]              aThrdProcess=null;
  Thread                thrdDone=null;
  protected Control   ctrlInvoke=null;
  protected Thread    thrdOwner=null;
  protected string    sName=null;

  bool bRunning=false;
  int  iNext=0;
  int  iUniqueId=NextUniqueId();
  public string Name {
    get {return this.sName;}
    set {this.sName=value;}
  }//Name

  public bool Running {
    get {return bRunning;}
    internal set { bRunning=value;}
  }//Running

  ThreadPriority thrdPriority=thrdPriorityDefault;
  int cExProcess=0;
  int cExDone=0;
  public Control InvokingControl {
    get {return this.ctrlInvoke;}
  }//Invk
  public bool UsingDoneThread {
    // The done thread is used only when there is a done callback and no control to marshal it to.
    get { return DoingDoneNotification && ctrlInvoke==null;}
  }//Tdon

  public bool DoingDoneNotification {
    get {return EventDoneDelegate!=null;}
  }//Df

  public int ProcessThreadCount() {
    // Returns -1 only if the array is null, and the constructor always allocates it.
    return this.aThrdProcess==null ? -1 : aThrdProcess.Length;
  }//Ptc
  public
  int ProcessingExceptions {
    get{
      lock (this) {
        return cExProcess;
      }
    }
    internal set {
      lock (this) {
        this.cExProcess=value;
      }
    }
  }//Pex

  public int DoneExceptions {
    get { 
      lock (this) { 
        return cExDone;
      }
    }
    internal set {
      lock (this) { 
        this.cExDone=value;
      }
    }
  }

  public int TotalExceptions {
    get {
      int i=0;
      lock (this) {
        i=cExProcess+cExDone;
      }
      return i;
    }//Te  
   
  }//Ex
  protected void BumpProcessingExceptions() {
    lock (this) {
      cExProcess++;
    }
  }//Bpx
  protected void BumpDoneExceptions() {
    lock (this) {
      cExDone++;
    }
  }//Bpx

  internal void SetStopThreadCount() {
    lock (this) {
      if (aThrdProcess!=null) {
        // The expected total is one per process thread plus one for a done thread, if there is
        // one.
        cThreadsToStop=aThrdProcess.Length;
        if (thrdDone!=null) cThreadsToStop++;
        cThreadsStopped=0;
      } else {
        cThreadsToStop=-1;
        cThreadsStopped=-1;
      }
    }
  }//Sctc

  protected void DefaultExceptionNotifier(Exception ex, TPendingItem pend, TDoneItem done) {
    //do nothing by default
  }//Den

  int cThreadsToStop=-1;
  int cThreadsStopped=-1;
  public void ThreadsStoppingStatus(out int cThreadsTotal, out int cThreadsAlreadyStopped) {
    lock (this) {
      cThreadsTotal=cThreadsToStop;
      cThreadsAlreadyStopped=cThreadsStopped;
    }
  }//Tss
  internal void BumpThreadStoppedCount() {
    lock (this) {
      cThreadsStopped++;
    }
  }//Bts

  public ThreadPriority WorkerThreadPriority {
    get {
      return this.thrdPriority;
    }
    set {
      if (this.thrdPriority==value) return;
      this.thrdPriority=value;
      // While stopped, the new priority is only stored, and Restart applies it to the next
      // threads.
      if (!this.Running) return;
      foreach (Thread th in aThrdProcess) {
        th.Priority=thrdPriority;
      }//for
      if (thrdDone!=null) thrdDone.Priority=thrdPriority;
    }//set
  }//Wtp

  public void Start(Control ctrlInvoke) {
    this.ctrlInvoke=ctrlInvoke;
    this.Start();
  }//Start
  public void Start(){
    ThreadCheck();
    if (!Running) {
      // Reset runs before Restart so the new threads never see leftover items or counters.
      Reset();
      Restart();
      Running=true;
    }//not running
  }//S2

  private void JoinThread(Thread th) {
    th.Join();
  }//J
  public void Stop(){
    ThreadCheck();
    if (Running) {
      // The flag is cleared first so that a failure part-way through Stop does not leave Running
      // true.
      Running=false;//just to have it in there
      SetStopThreadCount();//do this before queues are cleared, so that no thread blocks on a queue.
      // Queued work is dropped before the stop items are put in, so each worker reaches a Stop
      // item without processing the old backlog.
      mtqPending.Reset();
      mtqDone.Reset();
      // One Stop item is sent per process thread, because each worker returns after taking exactly
      // one.
      SendStopItems();
      foreach (Thread th in aThrdProcess) {
        if (th==null) continue;//no thread, don't stop it
        // Unstarted threads are skipped, because Join would block on them forever.
        if (th.ThreadState==System.Threading.ThreadState.Unstarted) continue;//never executed thread, don't join it but keep going
        JoinThread(th);
        BumpThreadStoppedCount();
      }//for
      // The done thread is joined only after the process threads have exited, so no further done
      // items can arrive behind its Stop item.
      if (UsingDoneThread && thrdDone!=null) {
        if (thrdDone.ThreadState!=System.Threading.ThreadState.Unstarted) {
          JoinThread(thrdDone);
          this.thrdDone=null;
          this.BumpThreadStoppedCount();
        }//if done has been executed
      }//fo
      Reset();
    }//Running
  }//Stop
  
  public void PutPending(TPendingItem item){
    // The flow value is overwritten so that a reused item cannot carry a Stop marker into the
    // queue.
    item.emtFlow=MTDelegatedBaseItem.EMTFlowControl.Continue;
    // This is not interlocked. It is only safe when items are posted from a single thread.
    item.iSequence=iNext++;
    mtqPending.Put(item);
  }//Pp

  public int PendingCount() {
    return mtqPending.Count;
  }//Pc
  public int DoneCount() {
    return mtqDone.Count;
  }//Dc

  public int PendingWaitingCount() {
    return mtqPending.WaitingCount;
  }//Pwc
  public int DoneWaitingCount() {
    return mtqDone.WaitingCount;
  }//Dwc
  public bool Exhausted() {
    ThreadCheck();
    //exhausted when... nothing is in the pending queue...
    if (mtqPending.Count>0) return false;
    //...nothing is in the done queue...
    if (mtqDone.Count>0) return false;
    //...EVERY process thread is waiting for more input...
    if (PendingWaitingCount()<aThrdProcess.Length) return false;
    //...AND the done thread is waiting for input,     ...OR there is no done thread.
    if (thrdDone!=null && DoneWaitingCount()<1) return false;

    return true;
  }//Exh

  public int PendingAndInProcessCount() {
    int i=PendingCount();
    // Threads not waiting on the queue are counted as busy with one item each. For example, 2
    // queued items and 3 threads with 1 waiting gives 2+2=4.
    i+=aThrdProcess.Length-PendingWaitingCount();
    return i;
  }//Paipc
  public void ThreadCheck() {
    if (!(thrdOwner!=null && thrdOwner==Thread.CurrentThread))
      throw new MTException("call to MTDelegator from improper thread");
  }//Tc
  protected void Reset() {
    ThreadCheck();
    mtqPending.Reset();
    mtqDone.Reset();
    iNext=0;
    ProcessingExceptions=0;
    DoneExceptions=0;//new thread, new start
    //OK, so we could just clobber aThrdProcess..., but this still acts as an implicit
    //corruptive-state checker (if Stop() doesn't work, then Reset() will fail.)
    int l1=aThrdProcess.Length;
    aThrdProcess =new Thread[l1];
    thrdDone     =null;
  }//Reset

  protected void Restart() {
    int i;
    for (i=0;i<aThrdProcess.Length;i++) {
      Thread th=new Thread(ProcessThread);
      th.Name=string.Format("{0}_{1}_{2}",Name,"ProcessThread",i);
      aThrdProcess[i]=th;
      th.Priority=thrdPriority;
      th.Start();
    }//for
    // The same total as SetStopThreadCount, set here so the status reflects the current run.
    cThreadsToStop=aThrdProcess.Length;
    if (UsingDoneThread) {
      thrdDone=new Thread(DoneThread);
      thrdDone.Name=string.Format("{0}_{1}",Name,"DoneThread");
      thrdDone.Priority=thrdPriority;
      thrdDone.Start();
      cThreadsToStop++;
    }//usingdonethread
  }//Restart
  protected void SendStopItems() {
    //this is executed from the owning (invoking) thread, NOT any thread that the delegator spawned.

    ThreadCheck();
    int i=0;
    for (;i<aThrdProcess.Length;i++) {
      TPendingItem tpiStop=new TPendingItem();
      tpiStop.emtFlow=MTDelegatedBaseItem.EMTFlowControl.Stop;
      // Stop items also take sequence numbers, continuing after the real items.
      tpiStop.iSequence=iNext++;
      mtqPending.Put(tpiStop);
    }//for
    TDoneItem tdiStop=new TDoneItem();
    tdiStop.emtFlow=MTDelegatedBaseItem.EMTFlowControl.Stop;
    mtqDone.Put(tdiStop);
    return;
  }//SSI

  //to defeat closure inefficiencies, all of the following member methods
  //should be simple thread delegation points.

  protected void ProcessThread() {
    int iNextExpectedFromPending=0;//temporary diagnostic.associate sequence and thread with each other
    while (true) {
      TPendingItem itm=mtqPending.Wait();
      Debug.Assert(itm!=null, "invalid null item from pending queue");
      // Ordering can only be checked with one thread. With several threads, items interleave
      // between workers.
      if (aThrdProcess.Length==1 && itm.iSequence!=iNextExpectedFromPending) {
        if (itm.emtFlow!=MTDelegatedBaseItem.EMTFlowControl.Stop) 
          throw new MTException("out of sequence pending item in MTDelegator");
      }//if single thread check sequence

      iNextExpectedFromPending++;
      if (itm.emtFlow==MTDelegatedBaseItem.EMTFlowControl.Stop) return;
      TDoneItem td=null;
      td=TryExecuteProcessDelegate(itm);
      // A null result or no done callback means nothing is delivered for that item.
      if (td!=null && DoingDoneNotification) {
        if (ctrlInvoke!=null) {
          // The result is posted asynchronously to the control's UI thread, and the worker does
          // not wait for the callback.
          ctrlInvoke.BeginInvoke(this.EventDoneDelegate,new Object[]{td});
        } else {
          mtqDone.Put(td);
        }
      }//if we got a done object and it needs instruction
    }//spin loop
  }//ProcessthRead
  protected void DoneThread(){ 
    // first thing to do here: this thread only exists if the event callbacks are dispatched
    // to a user thread (where there may not be a message pump) rather than directly back
    // to the control thread.

    Debug.Assert(EventDoneDelegate!=null, "invalid state for done thread");
    if (EventDoneDelegate!=null) {//allowed 
      while (true) {
        TDoneItem td=mtqDone.Wait();
        // The single Stop item from SendStopItems ends this loop.
        if (td.emtFlow==MTDelegatedBaseItem.EMTFlowControl.Stop) break;
        TryExecuteDoneDelegate(td);
      }//spin
    }//if null, cannot happen
    return;
  }//DoneThread

  //these are what implement the depth of the try block...
  protected virtual TDoneItem TryExecuteProcessDelegate(TPendingItem itemPending) {
    TDoneItem td=null;
    //exception marshall point
    try {
      td=EventProcessDelegate(itemPending);
    } catch (Exception ex) {
      // A thrown exception is turned into a done item carrying it, so the result still flows on to
      // the done stage.
      td=new TDoneItem();
      td.DelegateException=ex;
    }
    // This also counts exceptions that the processor returned itself in DelegateException, not
    // only ones it threw.
    if (td!=null && td.DelegateException!=null) {
      BumpProcessingExceptions();
      if (ExceptionNotifier!=null) ExceptionNotifier(td.DelegateException,itemPending,null);
    }//if exception.. consider notify
    // The result inherits the pending item's sequence number so the two can be matched.
    if (td!=null) td.iSequence=itemPending.iSequence;
    return td;
  }//TEpd
  protected virtual void TryExecuteDoneDelegate(TDoneItem itemDone) {
    //exception marshall point
    try {
      EventDoneDelegate(itemDone);
    } catch (Exception ex) {
      itemDone.DelegateException=ex;
    }
    // This also counts an exception that was already on the item, for example one set during
    // processing, so it can be counted in both totals.
    if (itemDone.DelegateException!=null) {
      BumpDoneExceptions();
      if (ExceptionNotifier!=null) ExceptionNotifier(itemDone.DelegateException,null,itemDone);
    }//if exceptions
  }//Ed
}//MTDelegator
}//Namespace
