namespace MelviRix.Models.CommonModels
{
   /// <summary>
   /// Wraps a profile section title.
   /// </summary>
   public class ProfileTitleModel
    {
        /// <summary>
        /// Backing prroperty for Title
        /// </summary>
        public string Title { get; set; }
    }
}
