/*
 * Extension methods on IModalService open a form dialog for a model of type T and hand back the
 * task that yields the edited result. Each sized variant builds a HagModalContext from a title,
 * button labels, the data and a createNew flag, setting a size-specific ModalClass and disabling
 * close on outside click. Every variant then calls the context overload of ShowHagFormModal, which
 * shows HagModal<T> through ShowModalAndAwaitResult.
 */
using Ishtar.Modals.Base;
using Ishtar.Modals.Extents;
using Ishtar.Modals.Abstractions.Interfaces;

namespace Hag.Modals.Extents
{
    public static class ModalServiceExtent
    {
        /// <summary>
        /// Despite its generic name, this opens the medium-size modal with a freshly constructed T
        /// and createNew set to true, which is one reason T needs a parameterless constructor.
        /// </summary>
        public static Task<T?> ShowHagFormModal<T>(this IModalService service, string title, string trueButton = "Valider", string falseButton = "Fermer") where T : class, new()
        {
            return service.ShowHagFormMediumModal(title, new T(), true, trueButton, falseButton);
        }
        

        public static Task<T?> ShowHagFormSmallModal<T>(this IModalService service, string title, T data, bool createNew, string trueButton = "Valider",
            string falseButton = "Fermer") where T : class, new()
        {
            // The title goes into Description, and CloseOnClickOutside is false so a click outside
            // the dialog does not dismiss it; among the sized variants only the ModalClass string
            // differs.
            var modalCtx = new HagModalContext() {Description = title, TrueButton = trueButton, FalseButton = falseButton, CloseOnClickOutside = false, Data=data, CreateNew = createNew, ModalClass = "ishtar-small-modal"};
            // Because modalCtx is a HagModalContext, this resolves to the context overload rather
            // than the string-title overload.
            return service.ShowHagFormModal<T>(modalCtx);
            
        }
 

        public static Task<T?> ShowHagFormMediumModal<T>(this IModalService service, string title, T data, bool createNew, string trueButton = "Valider", string falseButton = "Fermer") where T : class, new()
        {
            var modalCtx = new HagModalContext() { Description = title, TrueButton = trueButton, FalseButton = falseButton, CloseOnClickOutside = false, Data = data, CreateNew = createNew, ModalClass = "ishtar-medium-modal" };
            return service.ShowHagFormModal<T>(modalCtx);
        }

        public static Task<T?> ShowHagFormMediumPlusModal<T>(this IModalService service, string title, T data, bool createNew, string trueButton = "Valider", string falseButton = "Fermer") where T : class, new()
        {
            var modalCtx = new HagModalContext() { Description = title, TrueButton = trueButton, FalseButton = falseButton, CloseOnClickOutside = false, Data = data, CreateNew = createNew, ModalClass = "ishtar-medium-plus-modal" };
            return service.ShowHagFormModal<T>(modalCtx);
        }

        public static Task<T?> ShowHagFormLargeModal<T>(this IModalService service, string title, T data, bool createNew, string trueButton = "Valider", string falseButton = "Fermer") where T : class, new()
        {
            var modalCtx = new HagModalContext() { Description = title, TrueButton = trueButton, FalseButton = falseButton, CloseOnClickOutside = false, Data = data, CreateNew = createNew, ModalClass = "ishtar-large-modal"};
            return service.ShowHagFormModal<T>(modalCtx);
        }

        public static Task<T?> ShowHagFormFullScreenModal<T>(this IModalService service, string title, T data, bool createNew, string trueButton = "Valider", string falseButton = "Fermer") where T : class, new()
        {
            var modalCtx = new HagModalContext() { Description = title, TrueButton = trueButton, FalseButton = falseButton, CloseOnClickOutside = false, Data = data, CreateNew = createNew, ModalClass = "ishtar-full-screen-modal" };
            return service.ShowHagFormModal<T>(modalCtx);
        }

        /// <summary>
        /// All sized variants end here, so changes to how the modal is shown or awaited affect
        /// every size at once.
        /// </summary>
        public static Task<T?> ShowHagFormModal<T>(this IModalService service, HagModalContext ctx) where T : class, new()
        {
            return service.ShowModalAndAwaitResult<HagModal<T>, T, HagModalContext>(ctx);
        }
    }
}
