/*
 * Adds shorter constructors over MTDelegator: an omitted done delegate becomes null, meaning no
 * done notification and no done thread; an omitted thread count becomes DefaultThreads; an omitted
 * control becomes null.
 */
using System.Windows.Forms;

namespace ZenraTra.MT {
public class MTWorker<TPendingItem,TDoneItem> :
  MTDelegator<TPendingItem,TDoneItem>
  where TPendingItem: MTDelegatedPendingItem, new() 
  where TDoneItem:    MTDelegatedDoneItem,    new() {

  /// <summary>
  /// Every overload reaches the base four-argument constructor, which leaves ExceptionNotifier
  /// null, so exceptions are only counted unless a notifier is assigned.
  /// </summary>
  public MTWorker (
    DelegatedItemProcessor delegateProcessor,
    DelegatedItemDone delegateDone,
    int cThreadProcess,
    Control ctrl) : base(
      delegateProcessor,
      delegateDone,
      cThreadProcess,
      ctrl) {}//Nc

  public MTWorker(
    DelegatedItemProcessor delegateProcessor,
    int cThreadProcess,
    Control ctrl) : this(delegateProcessor,null,cThreadProcess,ctrl) {}//Nc

  
  public MTWorker(
    DelegatedItemProcessor delegateProcessor,
    Control ctrl) : this(delegateProcessor,null,DefaultThreads,ctrl) {}

  public MTWorker(
    DelegatedItemProcessor delegateProcessor) : this(delegateProcessor,null,DefaultThreads,null) {}

}//MTWorker
}//Namespace
