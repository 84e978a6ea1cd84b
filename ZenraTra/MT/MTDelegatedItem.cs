using System;
namespace ZenraTra.MT {
public class MTDelegatedBaseItem {
  public enum EMTFlowControl {None, Continue, Stop}
  /// <summary>
  /// Items start as None and are set to Continue or Stop by PutPending and SendStopItems.
  /// </summary>
  internal EMTFlowControl emtFlow=EMTFlowControl.None;
  /// <summary>
  /// A value of -1 marks an item that has never been posted.
  /// </summary>
  internal int iSequence=-1;
  public MTDelegatedBaseItem() {}//nc
  public int SequenceNumber {
    get {return iSequence;}
    set {iSequence=value;}
  }

  //in either direction, this property can be filled with whatever exception happened
  //in processing so that it can be returned to the master thread if need be,
  //irrespectively of whether a exception callback exists
  internal Exception ex=null;
  public Exception DelegateException {
    get {return ex;}
    set {ex=value;}
  }//Edx
}//class

public class MTDelegatedPendingItem: MTDelegatedBaseItem {
  public MTDelegatedPendingItem() {}//nc
}//Mtdq
public class MTDelegatedDoneItem: MTDelegatedBaseItem {
  public MTDelegatedDoneItem() {}//nc
}//Mdtd
}//NS
