/*
 * Each footer button opens a fixed external web page (contact, privacy policy or terms of
 * service); the pointer event argument is not used.
 */
namespace Velletra.UI.Content
{
    public class TermsOfServiceFooter : MenuBindingsAttachment
    {
        public void Contact(VelletraPointerEvent cpe)
        {
            SessionActions.OpenUrl("https://www.company.example");
        }

        public void Privacy(VelletraPointerEvent cpe)
        {
            SessionActions.OpenUrl("https://www.company.example/app-privacy-policy");
        }

        public void TermsOfService(VelletraPointerEvent cpe)
        {
            SessionActions.OpenUrl("https://www.company.example/terms-conditions");
        }
    }
}
