// Stands in for the company's back end: the seafarer's and applicant's profile, next of kin and picture (api.md 5.4, 5.19 #10-11).
using MelviRix.APIService.Contracts.CommonContracts;
using Microsoft.AspNetCore.Builder;

namespace ApiServer
{
    public static class Profile
    {
        public static void Map(WebApplication app, Store store)
        {
            // Plain true when the offices want the token's user to confirm contacts and address.
            app.Serve(store, "api/ForceUpdateContact", true, c => Raw.Text(c.User.MustUpdateContacts ? "true" : "false"));

            // The token's user's picture; the manager falls back to api/SeafarerPicture when it
            // has no data.
            app.Serve(store, "api/GetProfilePicture", true, c =>
            {
                var picture = c.User.Picture;
                if (picture?.ImageData == null || picture.ImageData.Length == 0)
                {
                    return new ProfilePictureContract { StatusCode = 102, Message = "No picture" };
                }
                return Api.Ok(new ProfilePictureContract { ImageFilename = picture.ImageFilename, ImageData = picture.ImageData });
            });

            // Body {"ImageFilename":…,"ImageData":base64}: becomes the token's user's picture.
            app.Serve(store, "api/UploadProfilePicture", true, c =>
            {
                var upload = c.As<ProfilePictureContract>();
                if (upload.ImageData == null || upload.ImageData.Length == 0)
                {
                    return new ProfilePictureContract { StatusCode = 1, Message = "No picture data" };
                }
                c.User.Picture = new ProfilePictureContract { ImageFilename = upload.ImageFilename, ImageData = upload.ImageData };
                return Api.Ok(new ProfilePictureContract { ImageFilename = upload.ImageFilename, ImageData = upload.ImageData });
            });

            // The documents host's picture of the token's user, as an image; JSON when there is
            // none (the client then shows its default picture).
            app.Serve(store, "api/SeafarerPicture", true, c =>
            {
                var data = c.User.Picture?.ImageData;
                if (data == null || data.Length == 0)
                {
                    return Api.Status(102, "No picture");
                }
                return new Raw { Bytes = data, ContentType = ImageType(data) };
            });
        }

        static string ImageType(byte[] data)
        {
            if (data.Length > 3 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                return "image/png";
            }
            if (data.Length > 5 && data[0] == (byte)'G' && data[1] == (byte)'I' && data[2] == (byte)'F')
            {
                return "image/gif";
            }
            return "image/jpeg";
        }
    }
}
