/*
 * Blocking FIFO queue shared between threads: a semaphore counts items, so each Put releases one
 * permit and each waiter takes a permit before dequeuing under a lock on the inner queue. A
 * separate lock guards the count of threads inside Wait, which MTDelegator reads to judge
 * idleness.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace ZenraTra.MT {
public class MTQueue<TItem> : IDisposable {

  protected static int cQueLengthMaxDefault=10000000;
  public MTQueue() : this(cQueLengthMaxDefault) {}

  protected Queue<TItem> que=new Queue<TItem>();
  protected Semaphore s4=null;
  protected int cWaiting=0;
  
  public MTQueue(int cLengthMax){
    // cLengthMax caps the permits; a Release beyond it throws SemaphoreFullException.
    s4 = new Semaphore(0, cLengthMax);
    this.Reset();
  }//Nct:Mtq
  public void Reset(){
    // Clears items but not permits, so a later waiter may wake to an empty queue; the retry loop
    // in Wait absorbs that.
    lock (que) {que.Clear();}
  }//Reset

  public int Count {
    get {
      int iResult;
      lock (que) {
        iResult=que.Count;
      }
      return iResult;
    }//get
  }//Count

  public void Put (TItem oq) {
    if (oq==null) throw new MTException("cannot put null pending object on MTQueue");
    lock (que) {
      que.Enqueue(oq);
    }
    s4.Release();//increment semaphore count so that previous decrement can happen
  }//Put
  
  public TItem Get() {
    TItem itmResult=default(TItem);
    lock (que) {
      if (que.Count>0) {
        itmResult=que.Dequeue();
      }//if anything in the queue
    }//lock
    return itmResult;
  }//Get

  public TItem Wait(int iMsTimeout) {
    TItem itmResult=default(TItem);
    lock (this) {
      cWaiting++;
    }
    do {
      // With a finite timeout only one attempt is made, and default is returned on timeout or an
      // empty wake-up.
      s4.WaitOne(iMsTimeout,false);
      itmResult=Get();
    } while (itmResult==null && iMsTimeout==-1); //only block forever if that's what's asked.
    Debug.Assert(iMsTimeout!=-1 || itmResult!=null);
    lock (this) {
      cWaiting--;
    }
    return itmResult;
  }//Wait

  public TItem Wait() {
    return Wait(-1);
  }
  public int WaitingCount {
    get {lock (this) {
      return cWaiting;
    }
  }}
  public void Dispose() {
    if (s4!=null) s4.Close();
    s4=null;
  }//Disp

}//MTQueue
}//Namespace
