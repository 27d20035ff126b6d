using System ;
using System.Collections.Generic ;

using PureMVC.Interfaces ;


namespace PureMVC.Patterns
{
   /// <summary>
   /// A base <c>ICommand</c> implementation that executes othe <c>ICommands</c>
   /// </summary>
   /// <remarks>
   /// <para>An observer pattern implementation, A <c>MacroCommand</c> maintains an ordered
   /// list of <c>ICommand</c> factories to be executed when its <c>Execute</c> method 
   /// is called.
   /// </para>
   /// 
   /// <para>Unlike a <c>SimpleCommand</c>, your subclass should not override Execute(), 
   /// but instead should override the <c>InitializeMacroCommand</c> method, 
   ///  calling <c>AddSubCommand</c> once for each <c>SubCommand</c> to be executed.</para>
   /// 
   /// <para>Each <c>SubCommand</c> will be executed in the order in which it was added to 
   /// the <c>MacroCommand</c>, and sub-command's Execute method will be passed
   ///  the same <c>INotification</c></para>
   ///  
   /// </remarks>
   ///  <see cref="PureMVC.Patterns.SimpleCommand">SimpleCommand</see>
   /// 
   public class MacroCommand : Notifier, ICommand
   {

      /// <summary>
      /// A watch for the command name to create per registration.
      /// </summary>
      private IList<Type> m_subCommands ;
      

      /// <summary>
      /// Constructor
      /// </summary>
      public MacroCommand()
      {
         // The list must exist before InitializeMacroCommand runs, because a subclass override
         // calls AddSubCommand from inside this constructor. The override runs before any subclass
         // constructor body, so it must not rely on fields set there.
         m_subCommands = new List<Type>() ;

         InitializeMacroCommand() ;
      }

      /// <summary>
      /// Execute the <c>MacroCommand</c>'s <c>SubCommand</c>s 
      /// 
      /// The <c>SubCommands</c> will be called in First In/First Out ( FIFO ) order.
      /// </summary>
      /// <param name="notification">the <c>INotification</c> containing the body to pass as a contructor argument to each <c>SubCommand</c></param>
      public virtual void Execute(INotification notification)
      {
         // Each sub-command is removed once it has run, so one instance runs its list only once; a
         // second Execute finds it empty.
         while (m_subCommands.Count > 0)
         {
            Type commandType = m_subCommands[0] ;
            // A new instance is created on every run and the type needs a public parameterless
            // constructor. A type that is not an ICommand is created and silently skipped.
            object commandInstance = Activator.CreateInstance(commandType) ;
            if (commandInstance is ICommand)
            {
               ((ICommand)commandInstance).Execute(notification) ; 
            }
            // Removal follows Execute, so if a sub-command throws, it stays at the head of the
            // list.
            m_subCommands.RemoveAt(0) ;
         }
      }


      /// <summary>
      /// Initialize the <c>MacroCommand</c>.
      /// </summary>
      /// <remarks>
      /// <para>In your subclass, override this method to 
      /// initialize the <c>MacroCommand's</c> subcommand list 
      /// with <c>ICommand</c> class references like this :</para>
      /// 
      /// <para><code>   // Initialize MyMacroCommand
      ///   protected override void InitializeMacroCommand()
      ///   {
      ///      AddSubCommand(typeof(com.me.myapp.controller.FirstCommand));
      ///      AddSubCommand(typeof(com.me.myapp.controller.SecondCommand));
      ///      AddSubCommand(typeof(com.me.myapp.controller.ThirdCommand));
      ///   }
      /// </code></para>
      /// 
      /// <para>Note that <c>SubCommand</c>s may be any <c>ICommand</c> implementor,
      /// <c>MacroCommand</c> or <c>SimpleCommand</c> are both acceptable.
      /// ie. an <c>ICommand</c> may contain other <c>ICommands</c>, which can also contain other <c>ICommands</c>.</para>
      /// 
      /// <para>What this ends up with is a tree of commands reminiscent of scene graph of an <c>IDisplayObject</c> display list.
      /// Instead of commands being rendered, however, their execute methods are called in sequence which allows an
      /// easy way to combine numerous actions into new, more complex actions.
      /// </para>
      /// </remarks>
      /// 
      protected virtual void InitializeMacroCommand()
      {}

      /// <summary>
      /// Duplicates are kept and each runs once per entry, in the order added. A null type fails
      /// only later, inside Execute.
      /// </summary>
      protected void AddSubCommand(Type commandType)
      {
         m_subCommands.Add(commandType) ;
      }
   }
}
